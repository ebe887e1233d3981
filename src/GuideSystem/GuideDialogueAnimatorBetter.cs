/*
 * Plays a guide step as a series of animated dialogue boxes. Each box plays its enter clip, types
 * out its localized messages one click at a time, plays its finish clip and hides. The coroutine
 * first waits for Awake and an optional start predicate. Update turns mouse clicks into
 * acceleration or advancing, and leaving the step early sets flags that end both loops. When the
 * series ends, the step calls Next.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace GuideSystem
{
	[Serializable]
	public class GuideDialogueAnimSetting
	{
		public Transform _MainAnimNode;
		public string _Animator_EnterClip;
		public string _Animator_FinishClip; 
		public UGUITypeWritter _Writter; 
		public Animator _Animator; 
		public string[] _Messages;

		public void Hide()
		{
			_MainAnimNode.gameObject.SetActive(false);
			_Writter.Clear();
		}

		/// <summary>
		/// Calls to this are compiled out of non-editor builds. It fills a missing writer or
		/// animator from the node's children and fills blank clip names with Start and Finish.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		public void InitByNode()
		{
			if (null == _MainAnimNode)
			{
				return;
			}

			if (null == _Writter)
			{
				_Writter = _MainAnimNode.GetComponentInChildren<UGUITypeWritter>();
			}

			if (null == _Animator)
			{
				_Animator = _MainAnimNode.GetComponentInChildren<Animator>();
			}

			if (String.IsNullOrEmpty(_Animator_EnterClip))
			{
				_Animator_EnterClip = "Start";
			}

			if (String.IsNullOrEmpty(_Animator_FinishClip))
			{
				_Animator_FinishClip = "Finish";
			}
		}
	}
	
	public class GuideDialogueAnimatorBetter : BaseGuidePoint
	{
		/// <summary>
		/// Optional gate polled every frame; the dialogue waits until it returns true.
		/// </summary>
		public Func<bool> _OnStart;
		[SerializeField]
		private GuideDialogueAnimSetting[] _DialogueSettings;
		
		private bool _NextTxtFlag;
		private bool _BreakFlag;
		private bool _Inited;
		private GuideDialogueAnimSetting _Current;
		public bool isGuiding { get; private set; }

		private void OnValidate()
		{
			if (_DialogueSettings != null)
			{
				foreach (var setting in _DialogueSettings)
				{
				}
			}
		}

		private void Awake()
		{
			_Inited = true;
		}

		public override void OnStartGuide()
		{
			base.OnStartGuide();
			// A start is ignored while a series is running, so the dialogues are not played twice
			// at once.
			if (!isGuiding)
			{
				StartCoroutine(GuideSchedule());
			}
			
		}
		public override void OnLeaveForNextGuide()
		{
			base.OnLeaveForNextGuide();
			// Both flags are set so the coroutine leaves its message wait at once and stops after
			// the current box's finish clip.
			_BreakFlag = true;
			_NextTxtFlag = true;
			_Current.Hide();
		}
		private IEnumerator GuideSchedule()
		{
			yield return new WaitUntil(() => _Inited);
			if (_OnStart != null)
			{
				yield return new WaitUntil(() => _OnStart());
			}
			//Doing
			isGuiding = true;
			_Current = null;
			foreach (var dialogueWarpper in _DialogueSettings)
			{
				_Current = dialogueWarpper;
				dialogueWarpper._MainAnimNode.gameObject.SetActive(true);
				SetHighLightOn(dialogueWarpper._MainAnimNode.GetComponent<RectTransform>());
				// The coroutine then waits for the length of layer 0's current state before typing
				// starts.
				dialogueWarpper._Animator.Play(dialogueWarpper._Animator_EnterClip, -1,float.NegativeInfinity);
				var animatorStateInfo = dialogueWarpper._Animator.GetCurrentAnimatorStateInfo(0);
				yield return new WaitForSeconds(animatorStateInfo.length);
					
				var tmpStr = "";
				for (var i = 0; i < dialogueWarpper._Messages.Length; i++)
				{
					_NextTxtFlag = false;
					tmpStr = LanguageManager.Instance.GetText(dialogueWarpper._Messages[i]);
					dialogueWarpper._Writter.SetMessage(tmpStr);
					dialogueWarpper._Writter.Play();
					// This wait is released by Update when a fully typed message is clicked, or by
					// OnLeaveForNextGuide.
					yield return new WaitUntil(() => _NextTxtFlag);
					if (_BreakFlag) break;
				}
					
				dialogueWarpper._Animator.Play(dialogueWarpper._Animator_FinishClip, -1,float.NegativeInfinity);
				var animatorStateInfo2 = dialogueWarpper._Animator.GetCurrentAnimatorStateInfo(0);
				yield return new WaitForSeconds(animatorStateInfo2.length);
				SetHighLightOff(dialogueWarpper._MainAnimNode.GetComponent<RectTransform>());
				dialogueWarpper._MainAnimNode.gameObject.SetActive(false);
				if (_BreakFlag) break;
				
			}
			isGuiding = false;
			//End
			Next();
		}

		
		private void Update()
		{
			if (Input.GetMouseButtonUp(0) && _Current != null)
			{
				// A click on a message that is still typing goes to TextAccel instead, so
				// advancing needs a click after typing completes.
				if (_Current._Writter._isComplete)
				{
					_NextTxtFlag = true;
				}
				else
				{
					_Current._Writter.TextAccel(1000);
				}
			}
		}
	}
}
