/*
 * Shows one quiz question card. SetConfig fills in the question text, the base star bonus and the
 * special bonus from the question's config, and two coroutines slide the card off screen after a
 * judgement.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace AnswerGameSystem
{
    public class AnswerQuestionPage : MonoBehaviour
    {
        public Text _Question;
        public Text _Answer;
        public UnderLineImage _AnswerUnderLine;

        public Text _StarBonus;

        public DisplayChildSwitchTool _SpBonusIcon;
        public Text _SpBonusValue;
        public Transform _SpNotice;


        void Awake()
        {
            _Question.text = "";
            _Answer.text = "";
            _StarBonus.text = "";
            _SpBonusValue.text = "";
            _SpBonusIcon.Display(0);
        }

        public void SetConfig(AnswerConfig config, AnswerData question)
        {
            _Question.text = LanguageManager.Instance.GetText(question.Question);

            _StarBonus.text = "+"+config.BasicBonusValue;

            // BonusType serves both as the icon index and, cast to AnswerBonusType, as the format
            // choice; type 0 hides the notice.
            _SpBonusIcon.Display(config.BonusType);
            string bonus = AnswerGameCtrl.GetAnswerBonusStr((AnswerBonusType)config.BonusType, config.GetBonusValue());
            _SpBonusValue.text = bonus;

            _SpNotice.gameObject.SetActive(config.BonusType!=0);
        }

        public IEnumerator JudgeRightEffect()
        {
            // Slides right here and left in JudgeErrorEffect, 2000 units over half a second; the
            // coroutine yields until the tween completes.
            yield return GetComponent<RectTransform>().DOAnchorPosX(2000, 0.5f).SetEase(Ease.InBack).WaitForCompletion();
        }

        public IEnumerator JudgeErrorEffect()
        {
            yield return GetComponent<RectTransform>().DOAnchorPosX(-2000, 0.5f).SetEase(Ease.InBack).WaitForCompletion();
        }


    }
}
