/*
 * Holds the shipped configs. Load reads each one from a JSON text asset named after its type, and
 * it must run before anything reads the properties, which stay null until then.
 */
using UnityEngine;

/// <summary>
/// The shipped configs, read from Resources/Configs/&lt;type name&gt;.json by Load.
/// </summary>
public class LocalConfigsCtrl : Singleton<LocalConfigsCtrl>
{
    public GameConfig _GameConfig { get; private set; }
    public Recall.RecallConfigs _RecallConfigs { get; private set; }
    public Recall.RecallCharacterConfigs _RecallCharacterConfigs { get; private set; }
    public AnswerGameSystem.AnswerConfigs _AnswerConfigs { get; private set; }
    public AnswerGameSystem.AnswerDatabase _AnswerDataBase { get; private set; }
    public Character.CharacterConfigs _CharacterConfigs { get; private set; }
    public LanguageData _LanguageData { get; private set; }

    public void Load()
    {
        _GameConfig = LoadConfig<GameConfig>();
        _RecallConfigs = LoadConfig<Recall.RecallConfigs>();
        _RecallCharacterConfigs = LoadConfig<Recall.RecallCharacterConfigs>();
        _AnswerConfigs = LoadConfig<AnswerGameSystem.AnswerConfigs>();
        _AnswerDataBase = LoadConfig<AnswerGameSystem.AnswerDatabase>();
        _CharacterConfigs = LoadConfig<Character.CharacterConfigs>();
        _LanguageData = LoadConfig<LanguageData>();
    }

    static T LoadConfig<T>()
    {
        // The path is "Configs/" plus the type's short name, for example Configs/GameConfig.
        // JsonUtility calls OnAfterDeserialize, so AnswerDatabase and CharacterConfigs build their
        // dictionaries during this call.
        return JsonUtility.FromJson<T>(Resources.Load<TextAsset>("Configs/" + typeof(T).Name).text);
    }
}
