/*
 * Closing this dialog advances the puzzle to its next stage, then hides the common dialog.
 */
using UnityEngine;
using DG.Tweening;

public class NextMovieDialog : MonoBehaviour {
    [SerializeField]
    private UILabel titleLB;

    void Start () {
    }

    public void Hide() {
        Pazzle.Instance.OnNextStage();
        GameManager.Instance.common.hide();
    }
}
