/// <summary>
/// A save object that LocalDataManager writes to its own file under Local/.
/// </summary>
public interface ILocalData
{
    /// <summary>Resets to a fresh save.</summary>
    void OnReset();
}
