using System;
using System.Collections.Generic;
using UnityEngine;

namespace Character
{
    public enum CharacterUnlockType
    {
        /// <summary>UnlockValue is the riddle level order to clear.</summary>
        Level,
        /// <summary>UnlockValue is the total of sign-in days.</summary>
        Sign,
    }

    [Serializable]
    public class CharacterConfigs : ISerializationCallbackReceiver
    {
        public Dictionary<string, CharacterConfig> CharacterDic = new Dictionary<string, CharacterConfig>();

        [SerializeField]
        private List<CharacterConfig> characterConfigs = new List<CharacterConfig>();

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<CharacterConfig, string>.List2Dic(characterConfigs, out CharacterDic, (x) => x.ID);
        }

        public void OnBeforeSerialize()
        {
            Utility_DicSerializ<CharacterConfig, string>.Dic2List(CharacterDic, out characterConfigs);
        }
    }

    [Serializable]
    public class CharacterConfig
    {
        public string ID;
        public string NameID;
        public int MaxLevel;
        public CharacterUnlockType _UnlockType;
        public string UnlockValue;
        /// <summary>
        /// Indexed by level, from 0 to MaxLevel: the bonus at that level and what the next level-up needs.
        /// </summary>
        public List<CharacterLevelData> LevelData = new List<CharacterLevelData>();

        public CharacterLevelData FindLevelUpData(int level)
        {
            if (level < 0 || level >= LevelData.Count)
                return null;
            return LevelData[level];
        }
    }

    [Serializable]
    public class CharacterLevelData
    {
        /// <summary>Total riddle clears the level-up needs; empty or "0" for none.</summary>
        public string LeveUpLimitValue;
        /// <summary>Stars the level-up costs.</summary>
        public string Consume;
        public string Bonus;
    }

    [Serializable]
    public class OwnCharacterData
    {
        public string ID;
        public int Level;
        public bool IsUnlock;
    }

    /// <summary>
    /// The player's characters, saved in the play state.
    /// </summary>
    [Serializable]
    public class OwnCharacterState : ISerializationCallbackReceiver
    {
        public Dictionary<string, OwnCharacterData> _Dic = new Dictionary<string, OwnCharacterData>();

        [SerializeField]
        private List<OwnCharacterData> _Datas = new List<OwnCharacterData>();

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<OwnCharacterData, string>.List2Dic(_Datas, out _Dic, (x) => x.ID);
        }

        public void OnBeforeSerialize()
        {
            Utility_DicSerializ<OwnCharacterData, string>.Dic2List(_Dic, out _Datas);
        }

        /// <summary>
        /// Never returns null: an unknown ID gets a fresh, locked record.
        /// </summary>
        public OwnCharacterData GetCharacter(string id)
        {
            OwnCharacterData data = _Dic.TryGetDicValue(id);
            if (data == null)
            {
                data = new OwnCharacterData() { ID = id };
                _Dic[id] = data;
            }
            return data;
        }

        public int UnlockCount()
        {
            int count = 0;
            foreach (var data in _Dic.Values)
            {
                if (data.IsUnlock)
                    count++;
            }
            return count;
        }
    }

    /// <summary>
    /// A function that opens only once a riddle level is cleared.
    /// </summary>
    public interface IFuncionLock
    {
    }
}
