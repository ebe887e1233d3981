/*
 * Routes named events to registered callbacks. Listeners are stored per key in one static
 * dictionary shared by every GameEventCentre, and Broadcast calls those whose delegate type fits
 * the call. Parameterless and typed callbacks can share a key, and each Broadcast overload invokes
 * only the kind it can call with its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameEventSystem
{
	public abstract class IGameEventArgs
	{
		protected IGameEventArgs()
		{
			
		}
	}
	
	public class GameEventCentre : Singleton<GameEventCentre>, IGameEventCentre
	{
		private static Dictionary<string, List<Delegate>> _EventsDic = new Dictionary<string, List<Delegate>>();

		private static void CheckEventsDic(string type)
		{
			CheckEventsDic(type, null);
		}

		/// <returns>true when callback is already registered for type</returns>
		private static bool CheckEventsDic(string type, Delegate callback)
		{
			// Every public method goes through here first, so an unknown key gets an empty list
			// and the indexer lookups that follow never throw.
			if (!_EventsDic.ContainsKey(type))
			{
				_EventsDic.Add(type, new List<Delegate>());
			}

			return callback != null && _EventsDic[type].Contains(callback);
		}

		public void AddListener(string key, CallBack callback)
		{
			// A callback already in the key's list, compared by delegate equality, is ignored
			// rather than added twice.
			if (CheckEventsDic(key, callback)) return;
			lock (_EventsDic[key])
			{
				_EventsDic[key].Add(callback);
			}
		}

		public void AddListener<T>(string key, CallBack<T> callback) where T : IGameEventArgs
		{
			if (CheckEventsDic(key, callback)) return;
			lock (_EventsDic[key])
			{
				_EventsDic[key].Add(callback);
			}
		}

		public void RemoveAllListeners(string key)
		{
			CheckEventsDic(key);
			lock (_EventsDic[key])
			{
				_EventsDic[key].Clear();
			}
		}

		public void RemoveListener(string key, CallBack arg)
		{
			CheckEventsDic(key);
			lock (_EventsDic[key])
			{
				_EventsDic[key].Remove(arg);
			}
		}

		public void RemoveListener<T>(string key, CallBack<T> arg) where T : IGameEventArgs
		{
			CheckEventsDic(key);
			lock (_EventsDic[key])
			{
				_EventsDic[key].Remove(arg);
			}
		}

		public void Broadcast(string key)
		{
			CheckEventsDic(key);
			lock (_EventsDic[key])
			{
				// Invoking a snapshot keeps the loop stable when a callback adds or removes
				// listeners for this key during the broadcast.
				List<Delegate> copy = _EventsDic[key].ToList();
				for (int i = 0, imax = copy.Count; i < imax; ++i)
				{
					if (copy[i] is CallBack callback)
					{
						callback();
					}
				}
			}
			
		}

		public void Broadcast<T>(string key, T arg)
		{
			CheckEventsDic(key);
			lock (_EventsDic[key])
			{
				List<Delegate> copy = _EventsDic[key].ToList();
				for (int i = 0, imax = copy.Count; i < imax; ++i)
				{
					// A listener registered with a different argument type does not match and is
					// skipped.
					if (copy[i] is CallBack<T> callback)
					{
						callback(arg);
					}
				}
			}
		}

	}
}
