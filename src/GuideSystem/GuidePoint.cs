/*
 * A guide step that waits for one button click. Starting it shows a hand tip at a marker and
 * subscribes to the button; the click calls Next, and leaving the step removes the tip and the
 * subscription. Code can attach a button and a highlight to a scene step found by group and order.
 */
using System;
using System.Linq;
using Coffee.UIExtensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace GuideSystem
{
	public class GuidePoint : BaseGuidePoint
	{
		[Space(10)]
		public UIButton clickRange;

		public Transform handtipPos;

		[Space(10)]
		public bool autoCheckGuide;
		
		[Obsolete("使用高亮节点去做这些事")]
		[Header("不要用这个了")]
		public Transform showWhenGuide;

		public Action onStart;
		public Action onComplete;

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
			// With autoCheckGuide set, the step asks the manager to start its own group on load.
			if (autoCheckGuide)
			{
				MonoSingleton<GuideManager>.Instance.StartGuide(_guideGroupID);
			}
			
			ToggleShow(false);
		}

		private void ToggleShow(bool visible)
		{
		}

		#region Service

		public static void SetGuide(GuideGroupID id, int order, UIButton button, RectTransform target)
		{
			// Searches every active GuidePoint. With no match the call does nothing, and with
			// several matches the first one found wins.
			var point = FindObjectsOfType<GuidePoint>().FirstOrDefault(x => x._order == order && x._guideGroupID == id);
			if (null == point)
			{
				return;
			}
			point.SetGuide(button, target);
		}
		public void SetGuide(UIButton button, RectTransform target)
		{
			AddHightLightToPreset(target);
			// Call this before the step starts: the click listener is added to, and later removed
			// from, whichever button clickRange holds at those moments.
			clickRange = button;
		}

		#endregion

		public override void OnStartGuide()
		{
			base.OnStartGuide();
			
			ToggleShow(true);
			

			UIRoot.Instance.ShowHandTipClick(handtipPos.transform.position, 0);

			if (null != clickRange)
			{
				clickRange.onClick.AddListener(OnClick);
			}

			if (onStart != null)
			{
				onStart();
			}
		}

		public override void OnLeaveForNextGuide()
		{
			base.OnLeaveForNextGuide();
			
			Debug.Log("finish guide step");
			ToggleShow(false);

			UIRoot.Instance.HideHandTip();

			if (null != clickRange)
			{
				clickRange.onClick.RemoveListener(OnClick);
			}

			if (onComplete != null)
			{
				onComplete();
			}
		}
		

		private void OnClick()
		{
			Next();
		}
	}
}
