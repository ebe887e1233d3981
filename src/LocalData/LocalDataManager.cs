using UnityEngine;

/// <summary>
/// One JSON file per save object, named after its type, under persistentDataPath/Local/.
/// </summary>
public static class LocalDataManager
{
    public const string Folder = "Local";

    public static void Save(ILocalData data)
    {
        FileManager.CreateRelativePath(Folder);
        FileManager.WriteFile(GetFileName(data.GetType().Name), JsonUtility.ToJson(data));
    }

    /// <summary>
    /// With no file the object is a fresh one, reset by OnReset.
    /// </summary>
    public static T Load<T>() where T : ILocalData, new()
    {
        string json = FileManager.ReadFile(GetFileName(typeof(T).Name));
        if (string.IsNullOrEmpty(json))
        {
            T data = new T();
            data.OnReset();
            return data;
        }
        return JsonUtility.FromJson<T>(json);
    }

    static string GetFileName(string typeName)
    {
        return Folder + "/" + typeName + ".json";
    }
}
