/*
 * One item button that holds its ID, a new-item badge object, its icon, the button itself and a
 * count label.
 */
using UnityEngine;
using DG.Tweening;


public class SelectItem : MonoBehaviour {

    /****デバック用****/

    [SerializeField]
    bool debugFlag;

    /*****************/

    [SerializeField]
    public int          id;

    [SerializeField]
    GameObject          newSP;

    [SerializeField]
    UISprite            iconSP;

    [SerializeField]
    public UIButton     myBtn;

    /// <summary>
    /// Build calls changeCountInit on these buttons; only changeCount(int) writes to this label,
    /// showing the number as plain text.
    /// </summary>
    [SerializeField]
    public UILabel      countLB;

    public void changeCountInit()
    {
    }

    public void changeCount( bool effect )
    {
    }

    public void changeCount( int count )
    {
        countLB.text = count.ToString();
    }
}
