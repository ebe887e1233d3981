/*
 * Two popups on PopWindowBase: a student list with no members of its own, and a new-student notice
 * whose SetStyle fills in the name and icon through CharacterCtrl from one character ID.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Character
{
    /// <summary>
    /// 特殊学生列表
    /// </summary>
    public class Pop_ExceptionalStudent : PopWindowBase
    {
    }

    /// <summary>
    /// 获得新的特殊学生
    /// </summary>
    public class Pop_NewExStudentUnlock : PopWindowBase
    {
        public Text _Name;
        public Image _Icon;

        public void SetStyle(string characterID)
        {
            var ctrl = Singleton<CharacterCtrl>.Instance;
            _Name.text = ctrl.FindConfig(characterID).NameID.ToLanguage();
            _Icon.sprite = ctrl.LoadCharIconSprite(characterID);
        }
    }
}
