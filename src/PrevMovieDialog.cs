/*
 * Holds a title label reference; its Start method does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class PrevMovieDialog : MonoBehaviour {
    [SerializeField]
    private UILabel titleLB;

    void Start () {
    }
}
