using UnityEngine;
using System;

#if UNITY_EDITOR

using System.Xml.Serialization;

#endif    

[Serializable]
public class StageProgress {

    public int clearCount;

	//解放してるステージ数
	public int anlockCount;

    public bool[]       clearStage;
    public bool[]       anlockStage;


    #region メソッド

    public bool clear( int stageNum ) {
        
        if ( !clearStage[ stageNum ] ) {
            clearCount++;
            clearStage[ stageNum ] = true;
            anlock();
            return true;
        } else {
            return false;
        }
    }

    public bool confirmClearLv() {
        return clearCount >= clearStage.Length;
    }

    public void anlock() {
		if( anlockStage.Length <= anlockCount ) return;
		anlockStage[ anlockCount ] = true;
		anlockCount++;
    }

    public bool confirmAllClear() {
        return ( clearCount == anlockStage.Length );
    }

    public bool confirmLast( int stageNum ) {
        return ( stageNum == ( anlockStage.Length - 1 ) );
    }

    #endregion
}
