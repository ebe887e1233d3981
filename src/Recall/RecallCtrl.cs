/*
 * Gives access to the recall and recall-character configs held by LocalConfigsCtrl, and turns a
 * speaker ID into its head-icon sprite.
 */
using UnityEngine;

namespace Recall
{
    public class RecallCtrl : BaseCtrl<RecallCtrl>
    {
        public RecallConfigs _Config => Singleton<LocalConfigsCtrl>.Instance._RecallConfigs;
        public RecallCharacterConfigs _CharConfig => Singleton<LocalConfigsCtrl>.Instance._RecallCharacterConfigs;
        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        public RecallCharacterConfig FindCharConfig(string charId)
        {
            return _CharConfig._Dic.TryGetDicValue(charId);
        }

        public Sprite GetHeadIcon(string recallSpeakerId)
        {
            var find = FindCharConfig(recallSpeakerId);

            // The character's ResName is the asset name inside the textures bundle, and find is
            // dereferenced, so the ID must have an entry.
            return MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, find.ResName);
        }

    }
}
