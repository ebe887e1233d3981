/// <summary>
/// Plain fields for update data: a flag, a version number and three strings that default to empty.
/// </summary>
public class GetVersionInfo  //直接对应接口里的数据
{
    public bool update;
    public float version;
    public string title = "";
    public string content = "";
    public string url = "";
}
