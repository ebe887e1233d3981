/// <summary>
/// 提示信息
/// </summary>
public interface IHints
{
}
