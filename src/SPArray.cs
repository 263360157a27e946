/*
 * Tracks stage progress across levels. Each StageProgress holds one level's cleared and unlocked
 * stages, anlockLv flags the unlocked levels, and clearCount totals the stages cleared. Clearing
 * every stage of a level unlocks the next level along with its first stages.
 */
using UnityEngine;
using System;


[Serializable]
public class SPArray {

    //全部で何ステージクリアしてるか
    public int clearCount;

    public bool[]           anlockLv;
    public StageProgress[]  stage;



    #region メソッド

    //ステージをクリアして開放条件を満たしているか調べる
    public bool clear( int level, int stageNum ) {

        // Only a first clear counts; an already cleared stage returns false. The last level has no
        // next level to unlock.
        if ( stage[ level ].clear( stageNum ) ) {
            clearCount++;
            // クリアしたステージの全クリアチェック
            if ( confirmAllclear( level ) && level != anlockLv.Length - 1 )
            {
                AnLockLevel( level + 1 );
            }
            return true;
        } else {
            return false;
        }
    }

    //指定したステージをクリアしたか調べる
    public bool ConfirmClearStage( int lv, int stageNum ) {
        return stage[ lv ].clearStage[ stageNum ];
    }

    //指定したステージレベルをクリアしたか調べる
    public bool ConfirmClearLv( int lv ) {
        return stage[ lv ].confirmClearLv();
    }

    //選択されていたステージレベルを全部クリアしてるか
    public bool confirmAllclear( int level ) {
        return stage[ level ].confirmAllClear();
    }

    //このステージレベルのラスト判定
    public bool confirmLastStage( int level, int stageNum ) {
        return stage[ level ].confirmLast( stageNum );
    }

    //全部のステージをクリアしてる
    public bool ConfirmCorseClear() {
        // Sums the stages of all levels, so 3 levels of 5 stages need clearCount 15.
        int count = 0;
        for ( int i = 0; i < stage.Length; i++ ) {
            count += stage[ i ].clearStage.Length;
        }
        return clearCount >= count;
    }

    public bool isLvAnLock( int level ) {
        return anlockLv[ level ];
    }

    public void AnLockLevel( int level ) {
        // An already unlocked level is left alone; each anlock call opens the next stage and stops
        // at the level's length.
        if ( !anlockLv[ level ] ) {
            anlockLv[ level ] = true;

            //このレベルの最初の3つを開放
            stage[ level ].anlock();
            stage[ level ].anlock();
            stage[ level ].anlock();
        }
    }

    public void AnLockStage( int level, int stage ) {
    }
    #endregion
    #region デバッグメソッド

    public void ALLAnLock() {
        // Every stage of every level ends cleared, so clearCount counts each of them.
        clearCount = 0;
        for ( int i = 0; i < anlockLv.Length; i++ ) {
            anlockLv[ i ] = true;
            for ( int j = 0; j < stage[ i ].anlockStage.Length; j++ ) {
                // StageProgress.clear also unlocks one more stage for each stage it newly clears.
                stage[ i ].clear( j );
                clearCount++;
            }
        }
    }
    #endregion
}
