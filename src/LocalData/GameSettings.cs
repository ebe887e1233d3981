/*
 * Saved on/off settings keyed by GameSettingType; a read falls back to the caller's default, and
 * each write saves the whole object through LocalDataManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVVANOR;

public enum GameSettingType
{
    ToggleAudio,
}

[Serializable]
public class GameSettings : ILocalData
{
    [SerializeField]
    private SerializationDictionary<GameSettingType, bool> _Flags = new SerializationDictionary<GameSettingType, bool>(new Dictionary<GameSettingType, bool>());

    public void OnReset()
    {
        // After a reset every setting reads back as whatever default the caller passes to GetBool.
        _Flags = new SerializationDictionary<GameSettingType, bool>(new Dictionary<GameSettingType, bool>());
    }

    public bool GetBool(GameSettingType type, bool defaultValue)
    {
        bool value;
        return _Flags.ToDictionary().TryGetValue(type, out value) ? value : defaultValue;
    }

    /// <summary>
    /// Saved at once.
    /// </summary>
    public void SetBool(GameSettingType type, bool value)
    {
        _Flags.ToDictionary()[type] = value;
        LocalDataManager.Save(this);
    }
}
