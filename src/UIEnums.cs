/// <summary>
/// Pop-up names; each is also the name of its prefab in the prefabs bundle.
/// </summary>
public enum PopWindowName
{
    Pop_MoreGame,
    Pop_UnReliable,
    Pop_PrepareLessons,
    Pop_TeacherInfo,
    Pop_OpenSchoolMaster,
    Pop_AnswerUnlock,
    Pop_AnswerSupplement,
    Pop_AnswerSupplementByStudent,
    Pop_ExceptionalStudent,
    Pop_NewExStudentUnlock,
}

/// <summary>
/// Game view names; each is also the name of its prefab in the prefabs bundle.
/// </summary>
public enum GameViewName
{
    GameView_HangUp,
    GameView_Answer,
}

/// <summary>Full-screen window names; no window is named yet.</summary>
public enum WindowName
{
}

/// <summary>Index into UIRoot.m_PopWindowPanels.</summary>
public enum PopDepth
{
}

/// <summary>Index into UIRoot.m_WindowPanels.</summary>
public enum Depth
{
}

/// <summary>Index into UIRoot.m_GameViewPanels.</summary>
public enum GameViewDepth
{
}

public enum UIEventTriggerType
{
}

public enum UIStandby
{
    None,
    Breath,
    ShakeRotate,
}

public enum UIAppear
{
    Expand,
}

public enum UIClickTweenType
{
    ScalePingpong,
    PressShrink,
}
