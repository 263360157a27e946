/*
 * Exposes a public, serialized array of SelectItem buttons and has no behavior of its own.
 */
using UnityEngine;


public class Select : MonoBehaviour {

#region フィールド
    /****デバック用****/

    [SerializeField]
    bool debugFlag;

    /*****************/

    [SerializeField]
    public SelectItem[] itemBtns;
    #endregion
}
