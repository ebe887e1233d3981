/*
 * Turns a key into display text: LanguageManager asks the LanguageData held by LocalConfigsCtrl,
 * which rebuilds a key-to-entry dictionary from its serialized list after Unity deserializes it
 * and picks the column of the requested language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MultiLanguageType
{
    Chinese,
}

/// <summary>
/// Looks keys up in the shipped language table; a key without text is returned as it is.
/// </summary>
public class LanguageManager : Singleton<LanguageManager>
{
    public MultiLanguageType _CurrentLanguage = MultiLanguageType.Chinese;

    public string GetText(string key)
    {
        return GetText(key, _CurrentLanguage);
    }

    public string GetText(string key, MultiLanguageType type)
    {
        LanguageData table = Singleton<LocalConfigsCtrl>.Instance._LanguageData;
        string text = table == null ? null : table.GetText(key, type);
        // A missing table, a missing key and an empty text all fall back to the key itself, so the
        // result is null only when the key is.
        return string.IsNullOrEmpty(text) ? key : text;
    }
}

/// <summary>
/// 语言表
/// </summary>
[Serializable]
public class LanguageData : ISerializationCallbackReceiver
{
    public List<LanguageText> texts = new List<LanguageText>();

    private Dictionary<string, LanguageText> _Dic = new Dictionary<string, LanguageText>();

    public string GetText(string key, MultiLanguageType type)
    {
        if (string.IsNullOrEmpty(key))
            return null;
        LanguageText text = _Dic.TryGetDicValue(key);
        if (text == null)
            return null;
        switch (type)
        {
            case MultiLanguageType.Chinese:
                return text.Chinese;
        }
        return null;
    }

    public void OnAfterDeserialize()
    {
        // Unity does not serialize the private dictionary, so it is rebuilt from texts here after
        // every load; a repeated ID keeps the last entry.
        Utility_DicSerializ<LanguageText, string>.List2Dic(texts, out _Dic, (x) => x.ID);
    }

    public void OnBeforeSerialize()
    {
    }
}

[Serializable]
public class LanguageText
{
    public string ID;
    public string Chinese;
}
