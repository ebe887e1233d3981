/// <summary>
/// 更多游戏
/// </summary>
public class Pop_MoreGame : PopWindowBase
{
}

/// <summary>
/// 不可靠软件提示
/// </summary>
public class Pop_UnReliable : PopWindowBase
{
}
