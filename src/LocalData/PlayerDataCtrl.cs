/// <summary>
/// Spends the player's resources.
/// </summary>
public class PlayerDataCtrl : Singleton<PlayerDataCtrl>
{
    /// <summary>
    /// Deducts the stars and saves when the player has enough; otherwise changes nothing.
    /// </summary>
    public bool ReleaseStarPoint(int count)
    {
        var playerData = Singleton<LocalDataCtrl>.Instance._PlayerData;
        if (playerData.starPoint < count)
            return false;
        playerData.starPoint -= count;
        Singleton<LocalDataCtrl>.Instance.SavePlayerData();
        return true;
    }
}
