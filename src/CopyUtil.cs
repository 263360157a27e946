/*
 * Makes a copy that shares no objects with the original by writing it to JSON with JsonUtility and
 * reading it back.
 */
using System;
using UnityEngine;

/// <summary>
/// JsonUtility で往復させて、要素を共有しないコピーを作る。
/// </summary>
public static class CopyUtil
{
    /// <summary>
    /// JsonUtility writes only serializable types, so the wrapper needs this attribute; wrapping
    /// also lets arrays and lists pass through, since JsonUtility takes a whole object rather than
    /// a bare array.
    /// </summary>
    [Serializable]
    class Wrapper<T>
    {
        public T value;
    }

    public static T DeepCopy<T>(T target)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.value = target;
        return JsonUtility.FromJson<Wrapper<T>>(JsonUtility.ToJson(wrapper)).value;
    }
}
