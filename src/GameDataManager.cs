/*
 * Forwards old data accessors to the LocalDataCtrl and LocalConfigsCtrl singletons. It also owns a
 * GameStatistics instance, which Init creates and initialises.
 */
using Newtonsoft.Json;
using System;

public class GameDataManager : Singleton<GameDataManager>
{
	[Obsolete(" ")] public PlayerData _PlayerData => Singleton<LocalDataCtrl>.Instance._PlayerData;
	[Obsolete(" ")] public PlayState _PlayState => Singleton<LocalDataCtrl>.Instance._PlayState;
	[Obsolete(" ")] public GameSettings _GameSettings => Singleton<LocalDataCtrl>.Instance._GameSettings;

	[Obsolete("use LocalConfigsCtrl")]
	public GameConfig _GameConfig => Singleton<LocalConfigsCtrl>.Instance._GameConfig;
	/// <summary>
	/// Marked obsolete as an error, so any use fails to compile.
	/// </summary>
	[Obsolete("use Riddle Ctrl", true)] public RiddleGameData _CurrentRiddleData { get; set; }
	private GameStatistics _GameStatistics { get; set; }

	public static void Init()
	{
		Instance._GameStatistics = new GameStatistics();
		Instance._GameStatistics.Init();
	}
}
