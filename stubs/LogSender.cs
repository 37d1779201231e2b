// Stand-in for the analytics service: records are logged instead of sent.
using UnityEngine;

public enum PayReason
{
    USE_ITEM
}

public enum PayPos
{
    USE_ITEM
}

public static class LogSender
{
    public static void SaveIntentPayInfo(PayReason reason, int itemId, int count, int price, PayPos pos, string extra)
    {
        Debug.Log("[LogSender] pay intent " + reason + " item " + itemId + " x" + count + " price " + price + " at " + pos + " " + extra);
    }
}
