using DG.Tweening;
using UnityEngine;

/// <summary>
/// One box of the box shop. It keeps the drawn item until it is opened, then shows the item and
/// gives it to the player.
/// </summary>
public class BoxBtn : MonoBehaviour
{
    [SerializeField] private UISprite boxSP;
    [SerializeField] private string closeSpriteName;
    [SerializeField] private string openSpriteName;
    [SerializeField] private UISprite itemSP;
    [SerializeField] private int itemID;

    public void setItem(int itemID)
    {
        this.itemID = itemID;
    }

    /// <summary>
    /// Closes the box again and hides the item.
    /// </summary>
    public void Reset()
    {
        StopTween();
        boxSP.spriteName = closeSpriteName;
        boxSP.transform.setScaleXYZ(1f);
        itemSP.gameObject.SetActive(false);
    }

    /// <summary>
    /// The item is given at once; the tweens only show it, so stopping them loses nothing.
    /// </summary>
    public void OpenBox()
    {
        MakeOver.Instance.AddItem(itemID);
        boxSP.transform.DOScale(1.2f, 0.15f).SetEase(Ease.OutBack).OnComplete(() => {
            boxSP.spriteName = openSpriteName;
            boxSP.transform.setScaleXYZ(1f);
            itemSP.spriteName = AppValue.Instance.GetItemSpriteName(itemID);
            itemSP.transform.setScaleXY(0.15f);
            itemSP.gameObject.SetActive(true);
            itemSP.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
        });
    }

    /// <summary>
    /// Jumps the tweens to their end, so the box is left open with its item shown.
    /// </summary>
    public void StopTween()
    {
        DOTween.Kill(boxSP.transform, true);
        DOTween.Kill(itemSP.transform, true);
    }
}
