using UnityEngine;
using System;

#if UNITY_EDITOR

using System.Xml.Serialization;

#endif    

[Serializable]
public class TalkData {
    public string position;
    public int emotion;
    public string serif;
}

[Serializable]
public class StoryData {
    public string title;
    public string characterL;
    public string characterR;
    public TalkData[] talkDataArray;
}

[Serializable]
public class StoryDatas {
    public StoryData[] storyDataArray;
}
