using System;

/// <summary>
/// チャレンジ１つ分のデータ
/// </summary>
[Serializable]
public class QuestData {
	/// <summary> クエストタイプ </summary>
	public QuestType questType;
	/// <summary> 達成に必要な数 </summary>
	public int clearCount;
	/// <summary> 報酬の種類（0:コイン それ以外:ヒント） </summary>
	public int itemType;
	/// <summary> 報酬の数 </summary>
	public int itemCount;
}
