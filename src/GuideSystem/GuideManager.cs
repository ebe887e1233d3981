using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GuideSystem
{
	public enum GuideGroupID
	{
	}

	/// <summary>
	/// Runs a guide group: its points in their _order, one at a time, with the mask up until the
	/// last one is done.
	/// </summary>
	public class GuideManager : MonoSingleton<GuideManager>
	{
		public BaseGuideMask _mask;

		GuideGroupID _CurrentGroup;
		List<BaseGuidePoint> _Points;
		int _Index;
		HashSet<GuideGroupID> _StartedGroups = new HashSet<GuideGroupID>();

		public BaseGuidePoint _CurrentPoint
		{
			get { return _Points != null && _Index < _Points.Count ? _Points[_Index] : null; }
		}

		/// <summary>
		/// A group runs once, and not while another is running.
		/// </summary>
		public void StartGuide(GuideGroupID groupID)
		{
			if (_CurrentPoint != null || _StartedGroups.Contains(groupID))
				return;

			var points = FindObjectsOfType<BaseGuidePoint>().Where(x => x._guideGroupID == groupID).OrderBy(x => x._order).ToList();
			if (points.Count == 0)
				return;

			_StartedGroups.Add(groupID);
			_CurrentGroup = groupID;
			_Points = points;
			_Index = 0;
			_mask.ToggleEnable(true);
			StartPoint();
		}

		void StartPoint()
		{
			_mask.SetTarget(_CurrentPoint);
			_CurrentPoint.OnStartGuide();
		}

		/// <summary>
		/// Called by the current point when it is done.
		/// </summary>
		public void Next(BaseGuidePoint point)
		{
			if (point != _CurrentPoint)
				return;

			point.OnLeaveForNextGuide();
			EventCentre.Broadcast(GameEventType.GuideCompleteStep, new GuideCompleteStepArgs(_CurrentGroup, point._order));
			_Index++;
			if (_CurrentPoint != null)
			{
				StartPoint();
				return;
			}

			_Points = null;
			_mask.ToggleEnable(false);
			EventCentre.Broadcast(GameEventType.GuideCompleteAll, new GuideCompleteAllArgs(_CurrentGroup));
		}
	}
}
