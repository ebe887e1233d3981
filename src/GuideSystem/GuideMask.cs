/*
 * Fades the guide mask image in or out over 0.2 seconds and lets it catch raycasts only while
 * shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace GuideSystem
{
	public class GuideMask : BaseGuideMask
	{
		public Image mask;
		private float fadeDuration = 0.2f;
		public Color maskColor;
		private bool isMaskVisible = false;

		protected override void Awake()
		{
			base.Awake();
		}
		
		public override void SetTarget(BaseGuidePoint target)
		{
		}

		public override void ToggleEnable(bool visible)
		{
			isMaskVisible = visible;
			mask.raycastTarget = isMaskVisible;

			// isFading stays true until the tween finishes. Each fade restarts from fully clear or
			// fully masked, so toggling mid-fade jumps to that start colour.
			isFading = true;
			
			if (visible)
			{
				mask.color = Color.clear;
				mask.DOColor(maskColor, fadeDuration).OnComplete(() =>
				{
					isFading = false;
				});
			}
			else
			{
				mask.color = maskColor;
				mask.DOColor(Color.clear, fadeDuration).OnComplete(() =>
				{
					isFading = false;
				});
			}
			
			if (passGuide)
			{
				passGuide.gameObject.SetActive(false);
			}
		}
	}
	
}
