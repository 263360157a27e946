/*
 * Yes opens the Twitter page; No returns to the settings dialog.
 */
using UnityEngine;

public class TwitterDialog : MonoBehaviour {
    public void OnYes() {
        Utilities.Instance.OpenTwitterPage();
    }

    public void OnNo() {
        GameManager.Instance.common.showSettingDialog();
    }
}
