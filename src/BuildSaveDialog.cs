/*
 * Either button closes the dialog through common.hide: hide first calls MakeOver's Undo, and save
 * first calls MakeOver's Save.
 */
using UnityEngine;


public class BuildSaveDialog : MonoBehaviour {

	public void hide()
    {
        MakeOver.Instance.Undo();
        GameManager.Instance.common.hide();
    }

    public void save()
    {
        MakeOver.Instance.Save();
        GameManager.Instance.common.hide();
    }
}
