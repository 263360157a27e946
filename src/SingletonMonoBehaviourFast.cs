/*
 * Generic singleton base: the first instance to wake becomes Instance, and a later one destroys
 * only its own component.
 */
using UnityEngine;

/// <summary>
/// シングルトンの基底クラス。最初のインスタンスを Instance に持ち、二つ目は自分を破棄する。
/// </summary>
public class SingletonMonoBehaviourFast<T> : MonoBehaviour where T : SingletonMonoBehaviourFast<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        if (Instance == null) {
            Instance = (T)this;
        } else if (Instance != this) {
            // Destroy(this) removes the extra component but leaves its GameObject and that
            // object's other components in place.
            Destroy(this);
        }
    }
}
