/*
 * Shows the loading cover, waits waitTime seconds, runs the caller's action while the screen is
 * hidden, waits again, then hides the cover; the last Loading to wake is published in instance.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ローディング画面を出し、画面が隠れている間に処理を行ってから閉じる。
/// </summary>
public class Loading : MonoBehaviour
{
    public static Loading instance;

    [SerializeField] private GameObject loadingObj;
    [SerializeField] private float waitTime = 0.3f;

    void Awake()
    {
        instance = this;
    }

    public void OnLoading(Action action)
    {
        loadingObj.SetActive(true);
        StartCoroutine(LoadingAction(action));
    }

    IEnumerator LoadingAction(Action action)
    {
        // 画面が隠れてから処理する
        yield return new WaitForSeconds(waitTime);
        // The action runs on the frame after the first wait, so it must not depend on running in
        // the same frame as OnLoading.
        action();
        yield return new WaitForSeconds(waitTime);
        loadingObj.SetActive(false);
    }
}
