/*
 * Holds one garden field's ID and its PlaceObject items; Build.CleanAll calls cleanItems on the
 * field at its current index.
 */
using UnityEngine;


public class Field : MonoBehaviour {

#region フィールド
    /****デバック用****/

    [SerializeField]
    bool debugFlag;

    /*****************/

    [SerializeField]
    int fieldID;
    [SerializeField]
    public PlaceObject[] items;
    #endregion
    #region メソッド

    public void confirmItems() {
        for ( int i = 0; i < items.Length; i++ ) {
        }
    }

    public void cleanItems() {
        for ( int i = 0; i < items.Length; i++ ) {
        }
    }



#endregion
}
