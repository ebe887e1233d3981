using UnityEngine;

/// <summary>
/// 用户协议界面, which hands its web links to WebviewObject.
/// </summary>
public class UserAgreementTool : MonoBehaviour
{
}
