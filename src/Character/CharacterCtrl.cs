/*
 * Manages special characters: it reads their configs and the player's owned-character state,
 * unlocks them, levels them up for star points, and reports per-level bonus values that other
 * systems query by numeric ID, such as the quiz attempt and question limits. The feature stays
 * locked until the riddle level with ID 1000 plus the configured level number is cleared, and the
 * same 1000 offset links level-type unlock values to riddle IDs. Unlocks broadcast
 * OnUnlockCharacter, which this class also listens to, queuing each new ID for a popup that
 * CheckUnmakesurePop shows later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Character
{
    public class CharacterCtrl : BaseCtrl<CharacterCtrl>, IFuncionLock
    {
        public CharacterConfigs _CharacterConfigs
        {
            get { return Singleton<LocalConfigsCtrl>.Instance._CharacterConfigs; }
        }

        public OwnCharacterState _PlayerCharacterData 
        {
            get { return Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState; }
            private set { Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState = value; } 
        }
        public PlayerData _PlayerData
        {
            get { return Singleton<LocalDataCtrl>.Instance._PlayerData; }
        }

        public PlayState _PlayState
        {
            get { return Singleton<LocalDataCtrl>.Instance._PlayState; }
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public CharacterConfig FindConfig(string characterID)
        {
            CharacterConfig config;
            _CharacterConfigs.CharacterDic.TryGetValue(characterID, out config);
            return config;
        }

        public OwnCharacterData FindOwnCharacterData(string characterID)
        {
            return Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState.GetCharacter(characterID);
        }

        public Sprite LoadCharIconSprite(string characterID)
        {
            return MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "CharacterHeadIcon_" + characterID);
        }



        protected override void Initialize()
        {
            // Subscribed in Initialize, so every unlock, including those made by CharacterSupply,
            // reaches the popup queue.
            EventCentre.AddListener<OnUnlockCharacterArgs>(GameEventType.OnUnlockCharacter, OnUnlockCharacter);
        }

        protected override void OnGameStart()
        {
        }

        /// <summary>
        /// 获取解锁功能的 关卡 数值
        /// </summary>
        /// <returns></returns>
        public int UnlockFuntion_NeedClearLv()
        {
            return Singleton<LocalConfigsCtrl>.Instance._GameConfig.UnlockFunc_Character_Level;
        }

        public int UnlockFuntion_NeedClearLvID()
        {
            // Riddle level IDs are the level number plus 1000, so a configured level 5 maps to ID
            // 1005.
            return 1000 + UnlockFuntion_NeedClearLv();
        }

        public void ShowCanNotEnterMsg()
        {
            UIRoot.Instance.ShowMessageCenter(string.Format(ExtendMethod.ToLanguage("Msg_CharacterFuncLocked_Format1"), UnlockFuntion_NeedClearLv()));
        }

        /// <summary>
        /// 打开 角色列表弹窗
        /// </summary>
        public void PopCharacterList()
        {
            if (!Singleton<CharacterCtrl>.Instance.IsFuncUnlocked())
            {
                Singleton<CharacterCtrl>.Instance.ShowCanNotEnterMsg();
                return;
            }
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ExceptionalStudent>(PopWindowName.Pop_ExceptionalStudent);
        }

        /// <summary>
        /// 返回 主功能 当前是否可用
        /// </summary>
        /// <returns></returns>
        public bool IsFuncUnlocked()
        {
            // Unlocked only when a state exists for that riddle level and it has been cleared at
            // least once.
            var riddleLevelState = Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.DataDic.TryGetDicValue(UnlockFuntion_NeedClearLvID());
            if (riddleLevelState != null && riddleLevelState.ClearCount>0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True if any unlocked character below its max level has a next-level requirement met by the total
        /// riddle level count. A requirement that does not parse becomes int.MaxValue, so that
        /// entry never qualifies.
        /// </summary>
        public bool HasSbLevelCanUp()
        {
            // Returns at the first character that qualifies. Every configured ID must have owned
            // data, because the result is dereferenced without a null check.
            foreach (var item in _CharacterConfigs.CharacterDic)
            {
                var character = FindOwnCharacterData(item.Value.ID);
                var maxLv = item.Value.MaxLevel;
                if (character.IsUnlock && character.Level < maxLv)
                {
                    // LevelData[level] holds what the next level-up needs, as in CharacterLevelUp.
                    var needLv = item.Value.LevelData[character.Level].LeveUpLimitValue.ToInt(int.MaxValue);
                    int myLv = Singleton<GameView.RiddleCtrl>.Instance.GetTotalLevelCount();
                    if (needLv <= myLv)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsLevelMax(string charID)
        {
            var character = FindOwnCharacterData(charID);
            // A locked character never counts as max level, whatever its stored level.
            if(!character.IsUnlock)//未解锁
                return false;
            var config = FindConfig(charID);
            return character.Level >= config.MaxLevel;
        }

        public bool NeedGuideNow()
        {
            bool funcUnlocked = IsFuncUnlocked();
            bool hasUnlockedCharacter = Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState.UnlockCount()>0;
            return funcUnlocked && hasUnlockedCharacter;
        }

        public CharacterConfig CheckLevel(string levelID)
        {
            // Empty, "0" and non-numeric level IDs mean no level, so no character is returned.
            if (string.IsNullOrEmpty(levelID) || levelID == "0")
                return null;
            int llevelID;
            if (!int.TryParse(levelID,out llevelID))
                return null;
            CharacterConfig config=null;
            // Example: "1005" becomes "5", which is compared as a string with UnlockValue, so a
            // value written as "05" would not match.
            string levelOrder = (llevelID - 1000).ToString();
            // The result of FirstOrDefault is discarded. The lambda leaves config set to the entry
            // it stops on and resets it to null on each non-match, so config ends as the first
            // match or null.
            _CharacterConfigs.CharacterDic.FirstOrDefault(x =>
            {
                config = x.Value;
                if (config._UnlockType == CharacterUnlockType.Level && config.UnlockValue == levelOrder)
                {
                    return true;
                }
                config = null;
                return false;
            });
            //遍历完 如果不是null 就是符合的
            if (config == null)
                return null;
            var character = _PlayerCharacterData.GetCharacter(config.ID);
            // An already unlocked character gives null, so only characters that this level would
            // newly unlock are returned.
            if (character != null && character.IsUnlock)
                return null;
            return config;
        }

        public bool UnlockCharacter(string characterID, bool showMessage = true)
        {
            var character=_PlayerCharacterData.GetCharacter(characterID);
            // Acts only on a locked character, so repeated calls return false and change nothing;
            // unlocking sets the level to 0.
            if (!character.IsUnlock)
            {
                character.IsUnlock = true;
                character.Level = 0;
                if (showMessage)
                    UnlockCharacterMessage(characterID);

                // Broadcast before saving; this class's own OnUnlockCharacter handler queues the
                // ID for the new-character popup.
                EventCentre.Broadcast<OnUnlockCharacterArgs>(GameEventType.OnUnlockCharacter,new OnUnlockCharacterArgs() {characterID = characterID});
                Singleton<LocalDataCtrl>.Instance.SavePlayState();
                return true;
            }
            return false;
        }
        /// <summary>
        /// 解锁人物信息
        /// </summary>
        /// <param name="characterID"></param>
        public void UnlockCharacterMessage(string characterID)
        {
            var charConfig = FindConfig(characterID);
            UIRoot.Instance.ShowMessageCenter(string.Format("获得新角色 {0}", charConfig.NameID.ToLanguage()));
        }

        /// <summary>
        /// 检查角色补发
        /// </summary>
        public void CharacterSupply()
        {
            // Total sign-ins, read once and compared with each sign-type character's UnlockValue.
            var signTotal = Sign.SignCtrl.Instance.GetTotalSign();
            foreach (var character in Singleton<CharacterCtrl>.Instance._CharacterConfigs.CharacterDic)
            {
                // A level-type character unlocks when the riddle level at UnlockValue plus 1000
                // has a clear count above zero; UnlockValue must parse as an int.
                if (character.Value._UnlockType == CharacterUnlockType.Level)//补发 - 关卡解锁
                {
                    var targetCheckpoint = int.Parse(character.Value.UnlockValue);
                    if (Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.Get(targetCheckpoint+1000).ClearCount>0)
                    {
                        Singleton<CharacterCtrl>.Instance.UnlockCharacter(character.Value.ID,true);
                    }
                }
                else if (character.Value._UnlockType == CharacterUnlockType.Sign)//## 补发 - 签到状态
                {
                    // The inner loop rescans every sign-type config for each sign-type entry of
                    // the outer loop; the repeats change nothing, because UnlockCharacter returns
                    // false for characters that are already unlocked.
                    foreach (var _character in Singleton<CharacterCtrl>.Instance._CharacterConfigs.CharacterDic)
                    {
                        if (_character.Value._UnlockType == CharacterUnlockType.Sign)//找到哪个角色是通过签到解锁的
                        {
                            var targetCheckpoint = int.Parse(_character.Value.UnlockValue);//数值-签到等级
                            if (signTotal >= targetCheckpoint)//判定的数值大于签到等级，则激活
                            {
                                Singleton<CharacterCtrl>.Instance.UnlockCharacter(_character.Value.ID,true);
                            }
                        }
                    }
                }
            }
        }

        public bool GetCharacterBonus(int characterID, out float bonus, float defaultValue)
        {
            // With no level data for the current level, the method returns true with bonus 0, not
            // defaultValue. defaultValue is used, together with false, only when Bonus fails to
            // parse. The config and the owned data for the ID are both dereferenced, so both must
            // exist.
            bonus = 0;
            var _ID = characterID.ToString();
            var ownData = Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState.GetCharacter(_ID);
            var config = Singleton<Character.CharacterCtrl>.Instance.FindConfig(_ID);
            var levelData = config.FindLevelUpData(ownData.Level);
            if (levelData != null)
            {
                if (float.TryParse(levelData.Bonus, out bonus))
                {
                    return true;
                }
                else
                {
                    bonus = defaultValue;
                    return false;
                }
            }
            return true;
        }

        public int GetLevelUpRemainClearLv(CharacterConfig config)
        {
            int remainClearLvToLevelUp = 0;
            int unlockNeedClearCount;
            if (GetUnlockNeedClearCount(config, out unlockNeedClearCount))
            {
                int totalClearCount = _PlayState.PlayRiddleStates.TotalClearCount();
                // Example: a requirement of 30 clears with 25 total clears leaves 5. The result
                // goes negative once the requirement is passed and is 0 when there is no
                // requirement.
                remainClearLvToLevelUp = unlockNeedClearCount - totalClearCount;
            }
            return remainClearLvToLevelUp;
        }

        private bool GetUnlockNeedClearCount(CharacterConfig config, out int unlockNeedClearCount)
        {
            unlockNeedClearCount = 0;
            var my = _PlayState.OwnCharacterState.GetCharacter(config.ID);

            var levelup = config.FindLevelUpData(my.Level);
            if (levelup == null)
                return false;
            // An empty or "0" limit means this level has no clear requirement.
            if (string.IsNullOrEmpty(levelup.LeveUpLimitValue) || levelup.LeveUpLimitValue == "0")
                return false;
            if (!int.TryParse(levelup.LeveUpLimitValue, out unlockNeedClearCount))
                return false;
            return true;
        }

        public bool CharacterLevelUp(CharacterConfig config)
        {
            // The clear-count requirement is checked first and shows its own message. A missing
            // level entry, max level or unparsable cost then return false without a message.
            if (GetLevelUpRemainClearLv(config) > 0)
            {
                UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("ExStudent.1009"));
                return false;
            }

            var my = _PlayState.OwnCharacterState.GetCharacter(config.ID);
            int spConsume;

            var levelup = config.FindLevelUpData(my.Level);
            if (levelup != null)
            {
                if (my.Level < config.MaxLevel)
                {
                    if (!int.TryParse(levelup.Consume, out spConsume))
                        return false;
                    // ReleaseStarPoint decides whether the cost is paid; on success the level
                    // rises by one and the level-up event fires before saving.
                    if (Singleton<PlayerDataCtrl>.Instance.ReleaseStarPoint(spConsume))
                    {
                        my.Level++;

                        EventCentre.Broadcast<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp,
                            new OnCharacterLevelUpArgs(config, my));


                        // UnlockCharacter sets the level to 0, so reaching level 1 here marks the
                        // character's first upgrade and fires the extra event.
                        if (my.Level == 1)
                        {
                            EventCentre.Broadcast<OnCharacterLevelUpFirstArgs>(GameEventType.OnCharacterLevelUpFirst,
                                new OnCharacterLevelUpFirstArgs(config));
                        }

                        Singleton<LocalDataCtrl>.Instance.SavePlayState();
                        return true;
                    }
                    else
                    {
                        UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Msg_CharacterLevelUp_Star_NotEnough"));
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same checks as the payment step of CharacterLevelUp without spending
        /// anything, and does not test the clear-count requirement.
        /// </summary>
        public bool CheckCharacterLevelUpConsume(CharacterConfig config)
        {
            var my = _PlayState.OwnCharacterState.GetCharacter(config.ID);
            int spConsume;
            var levelup = config.FindLevelUpData(my.Level);
            if (levelup != null)
            {
                if (my.Level < config.MaxLevel)
                {
                    if (!int.TryParse(levelup.Consume, out spConsume))
                        return false;
                    if (_PlayerData.starPoint - spConsume >= 0)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// IDs of characters unlocked since the last CheckUnmakesurePop, filled by
        /// OnUnlockCharacter.
        /// </summary>
        Queue<string> _UncheckedNewCharacterID=new Queue<string>();

        public void CheckUnmakesurePop()
        {
            // Drains the queue and opens one popup per ID; newCharacterID is declared inside the
            // loop, so each popup's callback captures its own ID.
            while (_UncheckedNewCharacterID.Count>0)
            {
                string newCharacterID = _UncheckedNewCharacterID.Dequeue();
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_NewExStudentUnlock>(PopWindowName.Pop_NewExStudentUnlock, (x) =>
                {
                    ((Pop_NewExStudentUnlock)x).SetStyle(newCharacterID);
                });
            }
        }

        void OnUnlockCharacter(OnUnlockCharacterArgs args)
        {
            _UncheckedNewCharacterID.Enqueue(args.characterID);
        }
    }
}
