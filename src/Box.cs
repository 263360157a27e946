/*
 * Runs the box-opening screen, where the player pays coins to open either one box or a set of ten.
 * Each box gets a random item index and is opened behind a curtain tween. OnSelect1Box and
 * OnSelect10Box take the coins and raise the curtain. They roll the items when the tween starts,
 * open the boxes when it ends, and bring back the close button through delayed Invoke callbacks.
 * OnClose either leaves for home from the initial selection layout or drops the curtain and
 * restores that layout. The price and item range come from SetBoxItemData, which Start calls, or
 * from SetTutoItemData.
 */
using DG.Tweening;
using UnityEngine;

public class Box : MonoBehaviour
{
    [SerializeField] private BoxBtn boxBtn;
    [SerializeField] private int maxItemCount;
    [SerializeField] private int boxCoin;

    [SerializeField] private GameObject select01BtnObj;
    [SerializeField] private GameObject select10BtnObj;
    [SerializeField] public UIButton select01;
    [SerializeField] private UIButton select10;
    [SerializeField] private UIButton closeBtn;
    [SerializeField] private UILabel label;

    [SerializeField] private GameObject box10;
    [SerializeField] private BoxBtn[] boxBtns;

    [SerializeField] private Transform curtain;

    /// <summary>
    /// Assigned only in Start, so a caller that reads it before this component has started gets
    /// null.
    /// </summary>
    public static Box Instance { get; private set; }

    private void Start()
    {
        Instance = this;
        SetBoxItemData();
    }

    private void OnEnable()
    {
        // Each button is enabled only when the balance covers its price, and the ten-box price is
        // ten times the one-box price.
        select01.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BOXOPEN);
        select10.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BOXOPEN * 10);
    }

    public void OnClose()
    {
        // Ignores close requests while the curtain is still moving, so an opening animation is not
        // cut short.
        if (DOTween.IsTweening(curtain))
        {
            return;
        }

        select01.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BOXOPEN);
        select10.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BOXOPEN * 10);

        // The ten-box button is visible only in the initial selection layout, so its visibility
        // tells leaving the screen apart from returning after an opening.
        if (select10BtnObj.activeSelf)
        {
            HomeManager.Instance.OnBackHome();
        }
        else
        {
            boxBtn.StopTween();
            for(int i=0; i< boxBtns.Length; i++)
            {
                boxBtns[i].StopTween();
            }

            curtain.DOLocalMoveY(0, 0.5f).OnComplete(()=> {
                label.text = string.Format(AppValue.Instance.BOXOPEN_1BOX, boxCoin);
                box10.SetActive(false);
                // Restores the side-by-side layout by moving the one-box button back to x = -150,
                // because BoxOpen1End centred it at 0.
                select01BtnObj.transform.setLocalPositionX(-150);
                select01BtnObj.SetActive(true);
                select10BtnObj.SetActive(true);
            });
        }
    }

    public void OnSelect1Box()
    {
        Analytics.Instance.LogEvent("ボックスオープン", "1Box");
        closeBtn.isEnabled = false;
        select01BtnObj.SetActive(false);
        select10BtnObj.SetActive(false);
        AppManager.Instance.RemoveCoin(boxCoin);
        // The curtain rises to y = 650 over 0.75 seconds. The item is assigned when the tween
        // starts and the box opens only when it ends.
        curtain.DOLocalMoveY(650, 0.75f)
                .OnStart(() => {
                    OnReset1Box();
                    shuffleBox1();
                    boxBtn.gameObject.SetActive(true);
                    box10.SetActive(false);
                }).OnComplete(() => {
                    Sound.instance.OPEN_SE();
                    boxBtn.OpenBox();
                    // Invoke finds the method by its name string, so renaming BoxOpen1End would
                    // stop the close button from being re-enabled.
                    Invoke("BoxOpen1End", 1f);
                });
    }

    private void BoxOpen1End()
    {
        closeBtn.isEnabled = true;
        label.text = string.Format(AppValue.Instance.BOXOPEN_RETRY_1BOX, boxCoin);
        select01BtnObj.SetActive(true);
        select01BtnObj.transform.setLocalPositionX(0);
        select01.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BOXOPEN);
    }

    public void OnSelect10Box()
    {
        Analytics.Instance.LogEvent("ボックスオープン", "10Box");
        closeBtn.isEnabled = false;
        select01BtnObj.SetActive(false);
        select10BtnObj.SetActive(false);
        // Ten boxes cost ten times the one-box price.
        AppManager.Instance.RemoveCoin(boxCoin * 10);
        curtain.DOLocalMoveY(650, 0.75f)
            .OnStart(()=> {
                OnReset10Box();

                shuffleBox10();

                boxBtn.gameObject.SetActive(false);
                box10.SetActive(true);
            }).OnComplete(()=> {
                ALLOpen();
                Sound.instance.OPEN_SE(); Sound.instance.OPEN_SE();
                Invoke("BoxOpen10End", 1.5f);
            });
    }

    private void BoxOpen10End()
    {
        closeBtn.isEnabled = true;
    }

    private void OnReset1Box()
    {
        boxBtn.Reset();
        boxBtn.gameObject.SetActive(true);
    }

    private void OnReset10Box()
    {
        for (int i = 0; i < boxBtns.Length; i++)
        {
            boxBtns[i].Reset();
        }
    }

    public void shuffleBox1()
    {
        // The int overload of Random.Range excludes its upper bound, so indices 1 to maxItemCount
        // - 1 can appear. With the tutorial value 2, the result is always 1.
        boxBtn.setItem(Random.Range(1, maxItemCount));
    }

    public void shuffleBox10()
    {
        for(int i=0; i< boxBtns.Length; i++)
        {
            boxBtns[i].setItem(Random.Range(1, maxItemCount));
        }
    }

    public void SetBoxItemData()
    {
        // SetTutoItemData overwrites these values, and calling this method again restores the
        // normal price and item range.
        maxItemCount = AppValue.Instance.itemData.Length;
        boxCoin = AppValue.Instance.COIN_BOXOPEN;
        label.text = string.Format(AppValue.Instance.BOXOPEN_1BOX, boxCoin);
    }

    public void SetTutoItemData()
    {
        maxItemCount = 2;
        boxCoin = 0;
        label.text = string.Format(AppValue.Instance.BOXOPEN_1BOX, boxCoin);
        // Enabled without a coin check because the tutorial price is 0.
        select01.isEnabled = true;
    }

    public void ALLOpen()
    {
        for(int i=0; i<boxBtns.Length; i++)
        {
            boxBtns[i].OpenBox();
        }
    }
}
