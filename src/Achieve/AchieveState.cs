/*
 * Keeps the player's achievement progress and the achievement config table in dictionaries keyed
 * by ID for runtime lookup. Each dictionary is mirrored into a serialized list, because Unity's
 * serializer does not store dictionaries. Before serialization the dictionary is copied into the
 * list, and after deserialization it is rebuilt from the list by each entry's ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Achieve
{
    [Serializable]
    public class AchieveState : ILocalData, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Runtime working copy; only the list below is persisted, so changes reach serialized data
        /// through OnBeforeSerialize.
        /// </summary>
        public Dictionary<string, AchieveData> _Dic = new Dictionary<string, AchieveData>();
        
        [SerializeField]
        private List<AchieveData> _Datas = new List<AchieveData>();

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<AchieveData, string>.List2Dic(_Datas, out _Dic, (x) => { return x.ID; });
            
        }

        public void OnBeforeSerialize()
        {
            Utility_DicSerializ<AchieveData, string>.Dic2List(_Dic, out _Datas);
        }

        public void OnReset()
        {
            _Datas = new List<AchieveData>();
            _Dic = new Dictionary<string, AchieveData>();
        }

        /// <summary>
        /// Returns null only if the id itself is null, in which case TryGetValue throws
        /// ArgumentNullException; otherwise it always returns an entry. An unknown ID gets a fresh
        /// entry (progress "0", not done, bonus not taken) that is stored, so later calls return
        /// the same object.
        /// </summary>
        public AchieveData GetData(string id)
        {
            AchieveData data;
            _Dic.TryGetValue(id, out data);
            if (data == null)
            {
                data = new AchieveData(id);
                _Dic[id] = data;
            }
            return data;
        }

        
    }

    [Serializable]
    public class AchieveData
    {
        public string ID;
        public bool HasDone;
        public bool HasGetBonus;
        public string CurrentProgress;

        public AchieveData(string ID)
        {
            this.ID = ID;
            CurrentProgress = "0";
            HasGetBonus = false;
            HasDone = false;
        }
    }

    [Serializable]
    public class AchieveConfigs : ISerializationCallbackReceiver
    {
        public Dictionary<string, AchieveConfig> _Dic=new Dictionary<string, AchieveConfig>();
        
        [SerializeField]
        private List<AchieveConfig> achieveConfigs = new List<AchieveConfig>();

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<AchieveConfig, string>.List2Dic(achieveConfigs, out _Dic, (x) => { return x.ID; });
        }

        public void OnBeforeSerialize()
        {
            Utility_DicSerializ<AchieveConfig, string>.Dic2List(_Dic, out achieveConfigs);
        }
    }

    [Serializable]
    public class AchieveConfig
    {
        public string ID;
        public string NameID;
        public string Introduce;

        public string MaxProgress;
        public string ConditionType;
        public string NeedValue;

        public string BonusHP;
        public string BonusStar;
        public string BonusLearnPoint;

        public ConditionType _ConditionType
        {
            // Parses the string field of the same name on every read; a null or non-numeric value
            // makes int.Parse throw.
            get { return (ConditionType)int.Parse(ConditionType); }
        }
    }


}
