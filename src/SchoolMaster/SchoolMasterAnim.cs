/*
 * Animates the school master walking back and forth between a left and a right anchor while he is
 * working. A work-start event, or being enabled while work is on, starts two coroutines through
 * CoroutineManager: one walks a leg to the far anchor each pass, the other plays an acting
 * animation every few seconds. The two share _ActionFlag, which holds walking back and cuts a leg
 * short while acting. On work end the acting loop is removed and a run to the exit anchor is added
 * under the patrol key; when the run ends the animator object is hidden.
 */
using System.Collections;
using DG.Tweening;
using System.Diagnostics;
using UnityEngine;

namespace SchoolMaster
{
    /// <summary>
    /// 动画，运动控制
    /// </summary>
    public class SchoolMasterAnim : MonoBehaviour
    {
        public Animator _Animator;
        public Transform _MainMoveAnchor;
        public Transform _LeftAnchor;
        public Transform _RightAnchor;
        public Transform _ExitAnchor;

        /// <summary>
        /// Last chosen destination. It is kept between calls so that, between the anchors, the
        /// current leg keeps its target.
        /// </summary>
        Vector2 _CurrentDesination;

        float _X => _MainMoveAnchor.transform.position.x;
        float _Left_X => _LeftAnchor.transform.position.x;
        float _Right_X => _RightAnchor.transform.position.x;


        /// <summary>
        /// Tolerance in world units for treating the mover as having reached an anchor.
        /// </summary>
        float _CheckRadius = 0.1f;

        [Header("Params")]
        float _MoveDuration = 4;
        /// <summary>
        /// Seconds for the exit run.
        /// </summary>
        float _ExitDuration = 2;

        /// <summary>
        /// True while the acting animation plays; the patrol loop waits on it, and IPatrolMove ends
        /// its tween when it is set.
        /// </summary>
        bool _ActionFlag;

        /// <summary>
        /// Set in Start; every coroutine waits for it before moving anything.
        /// </summary>
        public bool _HasStart { get; private set; }
        SchoolMasterAnim_MoveDirection _MoveDirection;

        #region Start

        private void Awake()
        {
            ToggleVisible(false);

            // Subscribed in Awake and removed in OnDestroy, so start and end events still reach
            // this object while it is disabled.
            EventCentre.AddListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, SchoolMasterWorkStart);
            EventCentre.AddListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, SchoolMasterWorkEnd);
        }

        private void Start()
        {
            _HasStart = true;

        }

        private void OnDestroy()
        {
            EventCentre.RemoveListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, SchoolMasterWorkStart);
            EventCentre.RemoveListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, SchoolMasterWorkEnd);
        }

        void OnEnable()
        {
            // If work is already on when the object is enabled, the patrol starts without waiting
            // for an event.
            CheckEnable();
        }

        void ToggleVisible(bool visible)
        {
            _Animator.gameObject.SetActive(visible);
        }

        void SchoolMasterWorkStart(SchoolMasterWorkStartArgs args)
        {
            StartPatrol();
        }

        void SchoolMasterWorkEnd(SchoolMasterWorkEndArgs args)
        {
            FinishPatrol();
        }

        void CheckEnable()
        {
            if(Singleton<SchoolMasterCtrl>.Instance.StillWork)
            {
                StartPatrol();
            }
        }
        #endregion

        #region Main func

        public void StartPatrol()
        {
            ToggleVisible(true);

            // The mover goes to the origin first; once Start has run, IPatrol places it on the
            // right anchor.
            _MainMoveAnchor.position = Vector2.zero;
            PlayAnim("Idle");
            CoroutineManager.Instance.AddCoroutine("SchoolMasterAnim_IPatrolLoop", IPatrol());
            CoroutineManager.Instance.AddCoroutine("SchoolMasterAnim_IRandActionLoop", IRandAction());
        }

        public void FinishPatrol()
        {
            CoroutineManager.Instance.RemoveCoroutine("SchoolMasterAnim_IRandActionLoop");
            CoroutineManager.Instance.AddCoroutine("SchoolMasterAnim_IPatrolLoop", IPatrolExit());
        }

        /// <summary>
        /// 巡逻行走
        /// </summary>
        IEnumerator IPatrol()
        {
            yield return new WaitUntil(() => _HasStart);

            // 默认方位
            _MainMoveAnchor.transform.position = _RightAnchor.transform.position;
			
			// Starting on the right anchor, the first pass picks the left anchor and plays
			// Walking_Left.
			while (true)
			{
				// 起点
				Vector2 currentMoveTarget = GetCurrentDesination();
				// 由方向确定的方向动画
				if(_MoveDirection != SchoolMasterAnim_MoveDirection.None)
				{
				    // A leg never starts while the acting animation plays.
				    yield return new WaitWhile(() => _ActionFlag);

				    if (_MoveDirection == SchoolMasterAnim_MoveDirection.Left)
                    {
                        PlayAnim("Walking_Left");
                    }
                    else
                    {
                        PlayAnim("Walking_Right");
                    }

                    // Returns when the leg finishes or acting begins. Between anchors the next
                    // pass keeps the same target, so the leg resumes after acting.
                    yield return IPatrolMove(currentMoveTarget);

                    yield return new WaitForFixedUpdate();
                }
            }
        }

        IEnumerator IRandAction()
        {
            yield return new WaitUntil(() => _HasStart);

            // The int overload returns 3 or 4, since its upper bound is exclusive, so actions come
            // 3 or 4 seconds apart.
            System.Func<float> getRand = () => UnityEngine.Random.Range(3, 5);
            while (true)
            {
                yield return new WaitForSeconds(getRand());

                _ActionFlag = true;

                PlayAnim("Acting");

                // Waiting one frame lets the animator enter the Acting state before its length is
                // read.
                yield return new WaitForEndOfFrame();

                var animInfo = _Animator.GetCurrentAnimatorStateInfo(0);

                // Walking may resume 0.1 seconds before the acting clip's length runs out.
                yield return new WaitForSeconds(animInfo.length - 0.1f);

                _ActionFlag = false;
                yield return new WaitWhile(() => _ActionFlag);
            }
        }

        /// <summary>
        /// 巡逻撤场
        /// </summary>
        IEnumerator IPatrolExit()
        {
            yield return new WaitUntil(() => _HasStart);

            PlayAnim("RunAway");

            // Moves only x, over _ExitDuration seconds, and resumes when the tween completes.
            yield return _MainMoveAnchor.transform.DOMoveX(_ExitAnchor.position.x, _ExitDuration).WaitForCompletion();

            ToggleVisible(false);
        }

        void PlayAnim(string stateName)
        {
            _Animator.Play(stateName, 0, -1);
        }

        Vector2 GetCurrentDesination()
        {
            // Example with left x -3, right x 3 and radius 0.1: at x -2.95, -3.05 is at most -3,
            // so he heads right, and at x 2.95 he heads left. At x 0 neither test passes, so the
            // earlier destination and direction stay.
            if (_X - _CheckRadius <= _Left_X)
            {
                _CurrentDesination = _RightAnchor.position;
                _MoveDirection = SchoolMasterAnim_MoveDirection.Right;
            }
            if (_X + _CheckRadius >= _Right_X)
            {
                _CurrentDesination = _LeftAnchor.position;
                _MoveDirection = SchoolMasterAnim_MoveDirection.Left;
            }

            return _CurrentDesination;
        }

        float GetCurrentMoveDuration(float startPosX,float targetPosX)
        {
            // Time scales with the leg's share of the span: with anchors at -3 and 3, a move from
            // 0 to 3 covers half of 6 and takes 2 of the 4 seconds.
            var range = _Right_X - _Left_X;
            var currentPercent = Mathf.Abs(startPosX - targetPosX) / range;

            return _MoveDuration * currentPercent;
        }

        /// <summary>
        /// 巡逻移动
        /// </summary>
        IEnumerator IPatrolMove(Vector2 target)
        {
            bool isComplete = false;

            var moveDuration = GetCurrentMoveDuration(_MainMoveAnchor.transform.position.x, target.x);

            var tween = _MainMoveAnchor.transform.DOMove(target, moveDuration).SetEase(Ease.Linear).OnComplete(() => isComplete = true);

            // 行动途中完成了行动=> 终止移动
            yield return new WaitUntil(() => !_ActionFlag ? isComplete : true);

            tween.Kill();
        }

        #endregion

        /// <summary>
        /// Calls are omitted unless the Verbose symbol is defined.
        /// </summary>
        [Conditional("Verbose")]
        void Log(object message, Color? color = null)
        {
            message = "校长==>" + message;
        }
    }
}
