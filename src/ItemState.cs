/*
 * Counts how many of one item are owned and how many are placed; getRemain is owned minus
 * installed, so 3 owned with 1 placed leaves 2.
 */
using UnityEngine;
using System;


[Serializable]
public class ItemState {

    public int owned;
    public int installed;

    public void addOwned() {
        owned++;
    }
    public void addInstalled() {
        installed++;
    }
    public void exceptInstalled() {
        installed--;
    }
    public int getRemain() {
        return owned - installed;
    }
    public bool confirmOwned() {
        return owned != 0;
    }
}

public class ItemStatus {
    public ItemState[] itemStateArray;
}
