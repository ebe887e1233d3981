/*
 * The event-centre contract: listeners register under a string key, with or without one argument,
 * and Broadcast reaches the listeners of that key.
 */
namespace GameEventSystem
{
	public delegate void CallBack();

	public delegate void CallBack<T>(T arg);

	public interface IGameEventCentre
	{
		void AddListener(string key, CallBack callback);

		void AddListener<T>(string key, CallBack<T> callback) where T : IGameEventArgs;

		void RemoveListener(string key, CallBack arg);

		void RemoveListener<T>(string key, CallBack<T> arg) where T : IGameEventArgs;

		void Broadcast(string key);

		void Broadcast<T>(string key, T arg);
	}
}
