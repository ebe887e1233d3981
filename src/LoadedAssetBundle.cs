/*
 * Wraps an AssetBundleRequest as an IEnumerator so a coroutine can yield it. MoveNext keeps
 * returning true until IsDown reports completion, and Current exposes the progress.
 * LoadedAssetBundle simply holds a bundle for the manager's loaded set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class LoadOperationBase : IEnumerator
{
	public abstract bool IsDown();

	public abstract float GetPrograss();

	public object Current { get { return GetPrograss(); } }
	
	public virtual bool MoveNext() { return !IsDown(); }

	public virtual void Reset() { }
}

public abstract class LoadAssetOperationBase : LoadOperationBase
{
	public abstract T GetAsset<T>() where T : UnityEngine.Object;
}
public delegate void LoadFinishCallBack(UnityEngine.Object Asset);
public class LoadAssetOperation : LoadAssetOperationBase
{
	protected AssetBundleRequest m_Request;
	protected LoadFinishCallBack m_CallBack;

	public LoadAssetOperation(AssetBundleRequest Request)
	{
		m_Request = Request;
	}

	public LoadAssetOperation(AssetBundleRequest Request, LoadFinishCallBack CallBack)
	{
		m_Request = Request;
		m_CallBack = CallBack;
	}

	public override T GetAsset<T>()
	{
		// Yields null when the loaded asset is missing or is not a T.
		return m_Request.asset as T;
	}

	public override float GetPrograss()
	{
		return m_Request.progress;
	}

	public override bool IsDown()
	{
		// The callback fires from inside this check on every call that finds the request done,
		// including each MoveNext.
		if (m_Request.isDone)
		{
			if(m_CallBack != null)
			{
				m_CallBack(m_Request.asset);
			}
			return true;
		}
		return false;
	}
}


public class LoadedAssetBundle
{
	public AssetBundle m_AssetBundle { get; set; }
	
	public LoadedAssetBundle(AssetBundle AssetBundle)
	{
		m_AssetBundle = AssetBundle;
	}
}
