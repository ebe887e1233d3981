using System.Collections.Generic;
using UnityEngine;

namespace GuideSystem
{
	/// <summary>
	/// One step of a guide group. A highlighted RectTransform is raised above the guide mask and
	/// put back in place afterwards.
	/// </summary>
	public abstract class BaseGuidePoint : MonoBehaviour
	{
		public GuideGroupID _guideGroupID;
		public int _order;

		private List<RectTransform> _PresetHighLights = new List<RectTransform>();
		private Dictionary<RectTransform, KeyValuePair<Transform, int>> _RaisedFrom = new Dictionary<RectTransform, KeyValuePair<Transform, int>>();

		public virtual void OnStartGuide()
		{
			foreach (var target in _PresetHighLights)
			{
				SetHighLightOn(target);
			}
		}

		public virtual void OnLeaveForNextGuide()
		{
			foreach (var target in _PresetHighLights)
			{
				SetHighLightOff(target);
			}
		}

		protected void Next()
		{
			MonoSingleton<GuideManager>.Instance.Next(this);
		}

		/// <summary>
		/// Highlighted when this point starts.
		/// </summary>
		protected void AddHightLightToPreset(RectTransform target)
		{
			_PresetHighLights.Add(target);
		}

		protected void SetHighLightOn(RectTransform target)
		{
			if (_RaisedFrom.ContainsKey(target))
				return;
			_RaisedFrom[target] = new KeyValuePair<Transform, int>(target.parent, target.GetSiblingIndex());
			target.SetParent(MonoSingleton<GuideManager>.Instance._mask.transform, true);
			target.SetAsLastSibling();
		}

		protected void SetHighLightOff(RectTransform target)
		{
			KeyValuePair<Transform, int> from;
			if (!_RaisedFrom.TryGetValue(target, out from))
				return;
			_RaisedFrom.Remove(target);
			target.SetParent(from.Key, true);
			target.SetSiblingIndex(from.Value);
		}
	}

	/// <summary>
	/// The dim layer behind a guide step; passGuide is the control that skips the guide.
	/// </summary>
	public abstract class BaseGuideMask : MonoBehaviour
	{
		public bool isFading;
		public Transform passGuide;

		protected virtual void Awake()
		{
			MonoSingleton<GuideManager>.Instance._mask = this;
		}

		public abstract void SetTarget(BaseGuidePoint target);

		public abstract void ToggleEnable(bool visible);
	}
}
