/*
 * Base component whose virtual Show and Hide switch its own GameObject on and off. Inside Build,
 * the name BuildMenu refers to Build's nested enum, not to this class.
 */
using UnityEngine;


public class BuildMenu : MonoBehaviour {

    //- - - - - - - - - - - - - - - - - - -
    // 外部利用メソッド
    //- - - - - - - - - - - - - - - - - - -
    public virtual void Show() {
        gameObject.SetActive( true );
    }

    public virtual void Hide() {
        gameObject.SetActive( false );
    }

}
