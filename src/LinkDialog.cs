/*
 * Each time the dialog opens it picks a random app index for its sprite; Yes opens that app's link
 * and No hides the dialog.
 */
using UnityEngine;
using DG.Tweening;

public class LinkDialog : MonoBehaviour
{
    private int num;
    [SerializeField] private UISprite appSP;

    void OnEnable() {
        num = Random.Range(0, AppValue.Instance.APP_LINKS_APPLE.Length);
        appSP.spriteName = "dialog_seecapp" + num;
    }

    public void OnYes() {
        Utilities.Instance.LinkApp(num);
    }

    public void OnNo() {
        GameManager.Instance.common.hide();
    }
}
