/*
 * Holds one rewarded-ad request: the callback, order ID and reward arguments, plus a completion
 * flag that starts false.
 */
using System;
using UnityEngine;

public class AdPlayInfo
{
    public Action callBack;
    public string orderID;
    public PlayRewardArgs args;
    public bool adWatchedComplete;//廣告是否已經播放完畢，等待回調中
    public AdPlayInfo(Action callBack, string orderID, PlayRewardArgs args)
    {
        this.callBack = callBack;
        this.orderID = orderID;
        this.args = args;
        adWatchedComplete = false;
    }
}
