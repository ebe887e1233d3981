using System.Collections;
using UnityEngine;

namespace AnswerGameSystem
{
    /// <summary>
    /// The quiz screen: each open counts one play and runs one round. The player judges whether the
    /// shown answer is right; a correct judgement goes on, a wrong one ends the round.
    /// </summary>
    public class GameView_Answer : GameViewBase
    {
        public AnswerQuestionPage _Page;
        public UIButton _JudgeRightButton;
        public UIButton _JudgeWrongButton;

        public AnswerGame _Game { get; private set; }
        bool _Judging;

        protected override void OnAwake()
        {
            _JudgeRightButton.onClick.AddListener(() => Judge(true));
            _JudgeWrongButton.onClick.AddListener(() => Judge(false));
        }

        public override void Open()
        {
            base.Open();
            var ctrl = Singleton<AnswerGameCtrl>.Instance;
            ctrl._State.TodayPlayTimes++;
            ctrl._State.LastPlayCDTimeStamp = TimeHelp.NowTimeStampTicks;
            Singleton<LocalDataCtrl>.Instance.SavePlayState();

            _Judging = false;
            _Game = new AnswerGame(ctrl.GetQuestionLimit());
            _Game.StartGame();
            ShowQuestion();
        }

        void ShowQuestion()
        {
            // The judge effects slide the page away; each question starts back in place.
            _Page.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            _Page.SetConfig(Singleton<AnswerGameCtrl>.Instance.GetAnswerConfig(_Game.GetOrder()), _Game.GetQuestion());
            _Page._Answer.text = LanguageManager.Instance.GetText(_Game.ShownAnswerForJudgeID);
        }

        void Judge(bool sayRight)
        {
            if (_Judging || IsPaused || _Game == null)
                return;
            StartCoroutine(JudgeSchedule(sayRight));
        }

        IEnumerator JudgeSchedule(bool sayRight)
        {
            _Judging = true;
            yield return sayRight ? _Page.JudgeRightEffect() : _Page.JudgeErrorEffect();
            _Judging = false;

            if (sayRight != _Game.AnswerIsRight)
            {
                _Game.OnAnswerError();
                EndRound();
            }
            else if (_Game.GetOrder() >= _Game.AnswerTimesLimit)
            {
                _Game._AnswerStatistics[_Game.GetOrder()].IsComplete = true;
                EndRound();
            }
            else
            {
                _Game.Next();
                if (_Game.GetQuestion() == null)
                    EndRound();
                else
                    ShowQuestion();
            }
        }

        void EndRound()
        {
            _Game.ExitGame();
            MonoSingleton<GameViewManager>.Instance.CloseWindow(GameViewName.GameView_Answer);
            // Back to the view the quiz entry closed.
            MonoSingleton<GameViewManager>.Instance.OpenWindow<GameViewBase>(GameViewName.GameView_HangUp);
            Singleton<AnswerGameCtrl>.Instance.FinishGame();
        }
    }
}
