/// <summary>
/// Holds the save objects; Load must run before any of them is read.
/// </summary>
public class LocalDataCtrl : Singleton<LocalDataCtrl>
{
    public PlayerData _PlayerData { get; private set; }
    public PlayState _PlayState { get; private set; }
    public GameSettings _GameSettings { get; private set; }
    public RedPoint.RedPointData _RedPointData { get; private set; }
    public AdPlayDatas _AdPlayDatas { get; private set; }

    /// <summary>
    /// Each save object comes from its own file, or is a fresh reset one when that file is missing;
    /// CheckPassDay runs once the ad data is loaded.
    /// </summary>
    public void Load()
    {
        _PlayerData = LocalDataManager.Load<PlayerData>();
        _PlayState = LocalDataManager.Load<PlayState>();
        _GameSettings = LocalDataManager.Load<GameSettings>();
        _RedPointData = LocalDataManager.Load<RedPoint.RedPointData>();
        _AdPlayDatas = LocalDataManager.Load<AdPlayDatas>();
        _AdPlayDatas.CheckPassDay();
    }

    public void SavePlayerData()
    {
        LocalDataManager.Save(_PlayerData);
    }

    public void SavePlayState()
    {
        LocalDataManager.Save(_PlayState);
    }

    public void SaveAdPlayDatas()
    {
        LocalDataManager.Save(_AdPlayDatas);
    }

    /// <summary>
    /// Writes all five save objects; GameSettings and RedPointData have no save method of their own
    /// in this class, so this is where it writes them.
    /// </summary>
    public void SaveAll()
    {
        SavePlayerData();
        SavePlayState();
        LocalDataManager.Save(_GameSettings);
        LocalDataManager.Save(_RedPointData);
        SaveAdPlayDatas();
    }
}
