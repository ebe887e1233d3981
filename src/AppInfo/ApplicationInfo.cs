/*
 * Keeps one static instance per ScriptableObject subtype and defines an asset that stores the
 * application's version code.
 */
using UnityEngine;

namespace AppInfo
{
	public class ScriptableObjectBase<T> : ScriptableObject
		where T : ScriptableObjectBase<T>
	{
		private static T _Instance;

		public static T Instance
		{
			get
			{
				if (null == _Instance)
				{
					Debug.LogError("Lose Scr Instance , 请指定");
				}

				return _Instance;
			}
			private set { _Instance = value; }
		}

		/// <summary>
		/// Runs the factory only while no instance is stored; a null factory or a null result
		/// leaves it unset, so Instance then logs an error and returns null.
		/// </summary>
		public static T GetInstance(System.Func<T> setInstance)
		{
			if (null == _Instance)
			{
				if (setInstance != null)
				{
					_Instance = setInstance();
				}
			}

			return Instance;
		}
	}

	[CreateAssetMenu(menuName = "Assets/ApplicationInfo",fileName = "ApplicationInfo")]
	public class ApplicationInfo : ScriptableObjectBase<ApplicationInfo>
	{
		public string versionCode;
	}
}
