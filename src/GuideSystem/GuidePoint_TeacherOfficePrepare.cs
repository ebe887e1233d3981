/*
 * Guides the prepare-lessons flow. With the mask off, it waits for that window to open and then
 * close. It then highlights the prepare node until the bulb creator's count grows. Finally it
 * highlights the bulbs and hint text until the count falls to zero, then calls Next.
 */
using System.Collections;
using UnityEngine;

namespace GuideSystem
{
	public class GuidePoint_TeacherOfficePrepare : BaseGuidePoint
	{
	    public Transform _PrepareNode;
	    public Transform _BulbNode;
	    public Teacher.PreparePointBulbCreator _BulbCreator_1001;
	    public Transform _HintPickText;
		public override void OnStartGuide()
		{
			base.OnStartGuide();
			StartCoroutine(GuideSchedule());
		}

		private IEnumerator GuideSchedule()
		{
			Pop_PrepareLessons pop = null;
			yield return new WaitUntil(() =>
			{
				pop = MonoSingleton<PopWindowManager>.Instance.GetWindow<Pop_PrepareLessons>(PopWindowName.Pop_PrepareLessons);
				return pop != null;
			});
			MonoSingleton<GuideManager>.Instance._mask.ToggleEnable(false);
			pop.defaultCloseButton.gameObject.SetActive(false);
			
			var closeFlag = false;
			pop.onCloseDoOnce.AddListener(() => { closeFlag = true; });
			yield return new WaitUntil(() => closeFlag);
			pop.defaultCloseButton.gameObject.SetActive(true);
			MonoSingleton<GuideManager>.Instance._mask.ToggleEnable(true);

			// The count is compared with its value here, so bulbs already present do not count:
			// with 2 present, the wait ends at 3.
			var prevBulbCount = _BulbCreator_1001._Count;
			SetHighLightOn(_PrepareNode.GetComponent<RectTransform>());
			yield return new WaitUntil(() => _BulbCreator_1001._Count > prevBulbCount);
			SetHighLightOff(_PrepareNode.GetComponent<RectTransform>());
			SetHighLightOn(_BulbNode.GetComponent<RectTransform>());
			SetHighLightOn(_HintPickText.GetComponent<RectTransform>());
			// This waits for every bulb to be gone, not only the new one.
			yield return new WaitUntil(() => _BulbCreator_1001._Count == 0);
			SetHighLightOff(_BulbNode.GetComponent<RectTransform>());
			SetHighLightOff(_HintPickText.GetComponent<RectTransform>());
			Next();
		}



	}
}
