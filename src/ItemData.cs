using UnityEngine;
using System;

#if UNITY_EDITOR

using System.Xml.Serialization;

#endif    

[Serializable]
public class ItemData {

    public int id;
    public int type;
    public int num;
}

[Serializable]
public class ItemDatas {

    public ItemData[] itemDataArray;
}
