/*
 * Holds one coin box's number, its button and its coin label.
 */
using UnityEngine;


public class CoinBoxBtn : MonoBehaviour {

    [SerializeField]
    public int boxNum;

    [SerializeField]
    UIButton boxBtn;

    [SerializeField]
    UILabel coinLB;

    public void OpenBox()
    {

    }
}
