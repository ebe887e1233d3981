/*
 * Guides the player through levelling up a teacher. Once the teacher info window exists, it hides
 * the mask and close button and points the hand tip at the level-up button until that button is
 * clicked. It then points at the close button and finishes the step when the window closes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GuideSystem
{
	public class GuidePoint_TeacherOfficeLevelUp : BaseGuidePoint
	{
		public override void OnStartGuide()
		{
			base.OnStartGuide();
			StartCoroutine(GuideSchedule());
		}

		private IEnumerator GuideSchedule()
		{
			Teacher.Pop_TeacherInfo pop = null;
			yield return new WaitUntil(() =>
			{
				pop = MonoSingleton<PopWindowManager>.Instance.GetWindow<Teacher.Pop_TeacherInfo>(PopWindowName.Pop_TeacherInfo);
				return pop != null;
			});
			MonoSingleton<GuideManager>.Instance._mask.ToggleEnable(false);
			
			pop.defaultCloseButton.gameObject.SetActive(false);
			
			var lvupFlag = false;
			// A named local function, so the same handler can be removed after the first click.
			void levelUpLsn()
			{
				lvupFlag = true;
			}

			var buttonPage = pop._PagesGroup.FirstOrDefault(x => x is Teacher.TeacherInfo_Button) as Teacher.TeacherInfo_Button;
			var btn = buttonPage._LevelUpBtn;
			btn.onClick.AddListener(levelUpLsn);
			UIRoot.Instance.ShowHandTipClick(btn.gameObject.transform.position, -1);
			yield return new WaitUntil(() => lvupFlag);
			btn.onClick.RemoveListener(levelUpLsn);
			
			UIRoot.Instance.HideHandTip();
			pop.defaultCloseButton.gameObject.SetActive(true); 
			btn.enabled = false;
			
			UIRoot.Instance.ShowHandTipClick(pop.defaultCloseButton.transform.position, -1); 
			// The coroutine ends here; restoring the button and mask and calling Next all happen
			// in this close callback.
			pop.onCloseDoOnce.AddListener(() => 
			{
					UIRoot.Instance.HideHandTip();
					btn.enabled = true;
					MonoSingleton<GuideManager>.Instance._mask.ToggleEnable(true);
					Next();
			});
			
		}
	}
}
