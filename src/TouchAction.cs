/*
 * Subclasses receive touch down and press with a point, and release with none.
 */
using UnityEngine;

/// <summary>
/// タッチ操作を受けるコンポーネントの基底クラス。
/// </summary>
public abstract class TouchAction : MonoBehaviour {

    public abstract void Down( Vector2 point );

    public abstract void Press( Vector2 point );

    public abstract void Up();
}
