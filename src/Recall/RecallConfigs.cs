/*
 * Recall configs, each an ID with an ordered dialogue list. The list is the serialized form and
 * Dic is the lookup, and each Unity serialization callback converts one into the other by ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Recall
{
    [Serializable]
    public class RecallConfigs : ISerializationCallbackReceiver
    {
        public Dictionary<string, RecallConfig> Dic = new Dictionary<string, RecallConfig>();
        public List<RecallConfig> recallConfigs = new List<RecallConfig>();

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<RecallConfig, string>.List2Dic(recallConfigs, out Dic, (x) => x.ID);
        }

        public void OnBeforeSerialize()
        {
            // Before saving, the list is replaced by Dic2List's output over Dic, so Dic is the
            // side whose contents get written.
            Utility_DicSerializ<RecallConfig, string>.Dic2List(Dic,out recallConfigs);
        }
    }

    [Serializable]
    public class RecallConfig
    {
        public string ID;
        public List<DialogueConfig> DiaConfig;
    }

    [Serializable]
    public class DialogueConfig
    {
        public string ID;
        public string DialogueID;
        public string SpeakerNameID;
        public string HeadIconID;
        public string DialogueContentID;

        public string Direction;

        public bool IsLeft()
        {
            // A Direction of "0", null or empty means left; any other value, such as "1", is not
            // left.
            return Direction == "0" || string.IsNullOrEmpty(Direction);
        }
    }
    
}
