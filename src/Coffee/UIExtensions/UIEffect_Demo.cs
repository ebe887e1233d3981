/*
 * Enables an optional mask at start, sets the global time scale, and drives demo animators through
 * Open, Close and Capture triggers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
	public class UIEffect_Demo : MonoBehaviour
	{
#pragma warning disable CS0414
		[SerializeField]
		RectMask2D mask;
#pragma warning restore CS0414


		void Start()
		{
			if (mask)
			{
				mask.enabled = true;
			}
		}


		public void SetTimeScale(float scale)
		{
			Time.timeScale = scale;
		}
		
		public void Open(Animator anim)
		{
			
			// The child image is captured before the object is activated and its Open trigger is
			// set.
			anim.GetComponentInChildren<UIEffectCapturedImage>().Capture();
			anim.gameObject.SetActive(true);
			anim.SetTrigger("Open");
		}

		public void Close(Animator anim)
		{
			anim.SetTrigger("Close");
		}

		public void Capture(Animator anim)
		{
			anim.GetComponentInChildren<UIEffectCapturedImage>().Capture();
			anim.SetTrigger("Capture");
		}
	}
}
