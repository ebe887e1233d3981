/// <summary>
/// Base of the feature controllers: GameManager calls Init once, then GameStart.
/// </summary>
public abstract class BaseCtrl<T> : Singleton<T> where T : BaseCtrl<T>, new()
{
    private bool _Initialized;

    public void Init()
    {
        if (_Initialized)
            return;
        _Initialized = true;
        Initialize();
    }

    public void GameStart()
    {
        OnGameStart();
    }

    protected abstract void Initialize();

    protected abstract void OnGameStart();
}
