/*
 * Plays music on one AudioSource and effects on another. A BGM call swaps the looping clip and
 * restarts it, while effects are layered with PlayOneShot, so they never interrupt the music or
 * each other. Each source can be muted separately, and callers reach the last Sound to wake
 * through instance.
 */
using UnityEngine;

/// <summary>
/// BGM と効果音を鳴らす。
/// </summary>
public class Sound : MonoBehaviour
{
    public static Sound instance;

    [SerializeField] private AudioSource bgmSource;
    [SerializeField] private AudioSource seSource;

    //BGM
    [SerializeField] private AudioClip topBgm;
    [SerializeField] private AudioClip selectBgm;
    [SerializeField] private AudioClip pazzleBgm;
    [SerializeField] private AudioClip resultBgm;
    [SerializeField] private AudioClip boxOpenBgm;

    //SE
    [SerializeField] private AudioClip coinSE;
    [SerializeField] private AudioClip heartSE;
    [SerializeField] private AudioClip errorSE;
    [SerializeField] private AudioClip getSE;
    [SerializeField] private AudioClip stageSE;
    [SerializeField] private AudioClip pieceSE;
    [SerializeField] private AudioClip clearSE;
    [SerializeField] private AudioClip compSE;
    [SerializeField] private AudioClip doneSE;
    [SerializeField] private AudioClip openSE;
    [SerializeField] private AudioClip twinsSE;
    [SerializeField] private AudioClip itemSE;
    [SerializeField] private AudioClip closeSE;
    [SerializeField] private AudioClip decisionSE;

    void Awake()
    {
        instance = this;
        // Looping is set once here, so every clip that PlayBgm assigns later repeats.
        bgmSource.loop = true;
    }

    //********** BGM ********************
    void PlayBgm(AudioClip clip)
    {
        // Setting a new clip stops the current one, and Play starts the new clip from its
        // beginning.
        bgmSource.clip = clip;
        bgmSource.Play();
    }

    public void TOPBGM() { PlayBgm(topBgm); }
    public void SELECTBGM() { PlayBgm(selectBgm); }
    public void PAZZLEBGM() { PlayBgm(pazzleBgm); }
    public void RESULTBGM() { PlayBgm(resultBgm); }
    public void BOXOPENBGM() { PlayBgm(boxOpenBgm); }

    public void PauseBgm() { bgmSource.Pause(); }
    public void ResumeBgm() { bgmSource.UnPause(); }

    // flag が true のとき鳴らす
    public void muteBgm(bool flag) { bgmSource.mute = !flag; }
    public void muteSE(bool flag) { seSource.mute = !flag; }

    //********** SE ********************
    public void COIN_SE() { seSource.PlayOneShot(coinSE); }
    public void HEART_SE() { seSource.PlayOneShot(heartSE); }
    public void ERROR_SE() { seSource.PlayOneShot(errorSE); }
    public void GET_SE() { seSource.PlayOneShot(getSE); }
    public void STAGE_SE() { seSource.PlayOneShot(stageSE); }
    public void PIECE_SE() { seSource.PlayOneShot(pieceSE); }
    public void CLEAR_SE() { seSource.PlayOneShot(clearSE); }
    public void COMP_SE() { seSource.PlayOneShot(compSE); }
    public void DONE_SE() { seSource.PlayOneShot(doneSE); }
    public void OPEN_SE() { seSource.PlayOneShot(openSE); }
    public void TWINS_SE() { seSource.PlayOneShot(twinsSE); }
    public void ITEM_SE() { seSource.PlayOneShot(itemSE); }
    public void CLOSE_SE() { seSource.PlayOneShot(closeSE); }
    public void DECISION_SE() { seSource.PlayOneShot(decisionSE); }
}
