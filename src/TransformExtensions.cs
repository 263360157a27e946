/*
 * Static helpers that overwrite one or two parts of a Transform's scale, position or rotation and
 * copy the rest from the current value. Position setters come in world and local forms, and
 * rotation setters work on local Euler angles.
 */
using UnityEngine;

/// <summary>
/// Transform の拡張メソッド。名前の値だけを変え、残りはそのまま。
/// </summary>
public static class TransformExtensions
{
    //============================
    // スケール
    //============================
    public static void setScaleXY(this Transform transform, float scale)
    {
        // Z keeps its current value: scale 2 on (1, 1, 3) gives (2, 2, 3).
        transform.localScale = new Vector3(scale, scale, transform.localScale.z);
    }

    public static void setScaleXYZ(this Transform transform, float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    // true で Y を反転させる
    public static void setDirectionY(this Transform transform, bool flag)
    {
        Vector3 scale = transform.localScale;
        // The sign is set, not toggled, so repeated calls with true keep Y negative: y = 2 becomes
        // -2, and y = -2 stays -2.
        scale.y = flag ? -Mathf.Abs(scale.y) : Mathf.Abs(scale.y);
        transform.localScale = scale;
    }

    //============================
    // 座標
    //============================
    public static void setPositionX(this Transform transform, float x)
    {
        Vector3 pos = transform.position;
        transform.position = new Vector3(x, pos.y, pos.z);
    }

    public static void setPositionY(this Transform transform, float y)
    {
        Vector3 pos = transform.position;
        transform.position = new Vector3(pos.x, y, pos.z);
    }

    public static void setPositionXY(this Transform transform, float x, float y)
    {
        transform.position = new Vector3(x, y, transform.position.z);
    }

    public static void setPositionXY(this Transform transform, Vector2 vec)
    {
        transform.setPositionXY(vec.x, vec.y);
    }

    /// <summary>
    /// Same as setPositionXY(Vector2): world x and y are replaced and world z is kept.
    /// </summary>
    public static void setPosition2D(this Transform transform, Vector2 vec)
    {
        transform.setPositionXY(vec.x, vec.y);
    }

    public static void setLocalPositionX(this Transform transform, float x)
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(x, pos.y, pos.z);
    }

    public static void setLocalPositionY(this Transform transform, float y)
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, y, pos.z);
    }

    public static void setLocalPositionXY(this Transform transform, float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    //============================
    // 回転
    //============================
    public static void setRotateZ(this Transform transform, float angle)
    {
        Vector3 euler = transform.localEulerAngles;
        transform.localEulerAngles = new Vector3(euler.x, euler.y, angle);
    }

    // true で Y 軸に半回転させる
    public static void setTurnRotateY(this Transform transform, bool flag)
    {
        Vector3 euler = transform.localEulerAngles;
        // Y is overwritten with 180 or 0 outright, so any other Y rotation is lost.
        transform.localEulerAngles = new Vector3(euler.x, flag ? 180f : 0f, euler.z);
    }
}
