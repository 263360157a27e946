/// <summary>
/// クエストタイプ
/// </summary>
public enum QuestType {
	/// <summary>
	/// Values follow declaration order from 0; reordering changes stored numbers.
	/// </summary>
	PazzleClear,	// パズルクリア数
	BoxOpen,		// ボックス開封
	Movie,			// 動画視聴
	Hint,			// ヒント使用回数
	Share,          // シェア開始
	Item,           // 素材取得
	Coin			// コイン消費
}
