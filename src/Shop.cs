using UnityEngine;

/// <summary>
/// ショップページ。
/// </summary>
public class Shop : MonoBehaviour
{
}
