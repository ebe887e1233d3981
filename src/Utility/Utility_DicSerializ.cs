using System;
using System.Collections.Generic;

/// <summary>
/// Converts between the list Unity serializes and the dictionary the code reads.
/// </summary>
public static class Utility_DicSerializ<TValue, TKey>
{
    /// <summary>
    /// A null list gives an empty dictionary; a repeated key keeps the last entry.
    /// </summary>
    public static void List2Dic(List<TValue> list, out Dictionary<TKey, TValue> dic, Func<TValue, TKey> keyOf)
    {
        dic = new Dictionary<TKey, TValue>();
        if (list == null)
            return;
        foreach (TValue item in list)
        {
            dic[keyOf(item)] = item;
        }
    }

    public static void Dic2List(Dictionary<TKey, TValue> dic, out List<TValue> list)
    {
        list = dic == null ? new List<TValue>() : new List<TValue>(dic.Values);
    }
}
