/*
 * Opens external pages through Application.OpenURL. One page's address is set in the inspector,
 * and app links are looked up by number from AppValue.Instance.
 */
using UnityEngine;

/// <summary>
/// 外部ページを開く。
/// </summary>
public class Utilities : MonoBehaviour
{
    public static Utilities Instance { get; private set; }

    [SerializeField] private string twitterURL;

    void Awake()
    {
        Instance = this;
    }

    public void LinkApp(int num)
    {
        Application.OpenURL(AppValue.Instance.GetLinkURL(num));
    }

    public void OpenTwitterPage()
    {
        Application.OpenURL(twitterURL);
    }
}
