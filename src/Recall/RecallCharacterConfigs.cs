/*
 * Keeps the recall character entries as the serialized list, and builds a string-keyed lookup from
 * them after deserialization, keyed by each entry's ID. OnBeforeSerialize writes nothing back, so
 * only the list is saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Recall
{
    [Serializable]
    public class RecallCharacterConfigs : ISerializationCallbackReceiver
    {
        public List<RecallCharacterConfig> recallCharacterConfigs;

        public Dictionary<string, RecallCharacterConfig> _Dic;

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<RecallCharacterConfig, string>.List2Dic(recallCharacterConfigs, out _Dic, (x) => x.ID);
        }

        public void OnBeforeSerialize()
        {

        }
    }

    [Serializable]
    public class RecallCharacterConfig
    {
        public string ID;
        public string Name;
        public string ResName;
    }
}
