using System.Collections.Generic;
using UnityEngine;

namespace Teacher
{
    /// <summary>
    /// 老师信息, one page per tab.
    /// </summary>
    public class Pop_TeacherInfo : PopWindowBase
    {
        public List<TeacherInfoPage> _PagesGroup;
    }

    public class TeacherInfoPage : MonoBehaviour
    {
    }

    /// <summary>
    /// The page with the teacher's level-up button.
    /// </summary>
    public class TeacherInfo_Button : TeacherInfoPage
    {
        public UIButton _LevelUpBtn;
    }
}

/// <summary>
/// 备课
/// </summary>
public class Pop_PrepareLessons : PopWindowBase
{
}
