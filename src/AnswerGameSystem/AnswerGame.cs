/*
 * Runs one quiz session by walking through numbered questions. StartGame resets the counter and
 * history and draws the first question. Each Next marks the current question's statistics complete
 * and draws the following one from AnswerGameCtrl, excluding questions already shown. For each
 * question a coin flip decides whether the true or the false answer is displayed for the player to
 * judge. Statistics live in the dictionary owned by AnswerGameCtrl, which its StartGame replaces,
 * so that call must come before this class's StartGame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnswerGameSystem
{
    public class AnswerGame : IAnswerGame
    {
        public int Order { get; private set; }

        public int AnswerTimesLimit { get; set; }

        public AnswerData _ShownQuestion { get; private set; }

        public List<AnswerData> _History { get; private set; }

        private bool _CurrentIsRight { get; set; }

        private string _ShownAnswerID { get; set; }

        public Dictionary<int, AnswerStatistics> _AnswerStatistics { get { return Singleton<AnswerGameCtrl>.Instance._AnswerStatistics; }  }

        public AnswerGame(int answerTimesLimit)
        {
            AnswerTimesLimit = answerTimesLimit;
        }

        public bool AnswerIsRight
        {
            get
            {
                return _CurrentIsRight;
            }
        }

        public string ShownAnswerForJudgeID
        {
            get
            {
                return _ShownAnswerID;
            }
        }

        public void StartGame()
        {
            Order = 0;
            _History = new List<AnswerData>();
            Next();
        }

        public void ExitGame()
        {
            
        }

        private void CreateRandAnswer()
        {
            // The int overload of Random.Range excludes the upper bound, so the result is 0 or 1,
            // giving even odds between showing the right and the wrong answer.
            if (Random.Range(0, 2) == 0)
            {
                _CurrentIsRight = true;
            }
            else
            {
                _CurrentIsRight = false;
            }

            if (_CurrentIsRight)
            {
                _ShownAnswerID = _ShownQuestion.Right_1;
            }
            else
            {
                _ShownAnswerID = _ShownQuestion.Error_1;
            }
        }

        public void Next()
        {
            if (_AnswerStatistics.ContainsKey(Order))
            {
                _AnswerStatistics[Order].IsComplete = true;
            }

            // The outgoing question joins the history that is passed below as the exclusion list.
            _History.Add(_ShownQuestion);
            Order++;
            _ShownQuestion = Singleton<AnswerGameCtrl>.Instance.GetAnswerData(Order, _History);
            // On a null question, Order has still advanced but no statistics entry is created for
            // it.
            if (_ShownQuestion != null)
            {
                CreateRandAnswer();
                _AnswerStatistics[Order] = new AnswerStatistics();
                _AnswerStatistics[Order].Order = Order;
                _AnswerStatistics[Order].QuestionID = this._ShownQuestion.ID;
                _AnswerStatistics[Order].ShownAnswerID = this.ShownAnswerForJudgeID;
            }
            
        }


        public AnswerData GetQuestion()
        {
            return _ShownQuestion;
        }

        public int GetOrder()
        {
            return Order;
        }

        /// <summary>
        /// Indexes the entry for the current Order directly, so a question must have been drawn for
        /// that order.
        /// </summary>
        public void OnAnswerError()
        {
            _AnswerStatistics[Order].AnswerChooseRight = false;
        }

        public void OnContinueByAD()
        {
            _AnswerStatistics[Order].WatchAdTimes++;
        }
    }

    public class AnswerStatistics
    {
        public string QuestionID;
        public string ShownAnswerID;
        public int Order;
        public int WatchAdTimes;
        public bool AnswerChooseRight = true;
        public bool IsComplete = false;
    }
}
