using UnityEngine;

/// <summary>
/// Adds 100 degrees per second to the starting Y angle, so the spin speed does not depend on frame
/// rate.
/// </summary>
public class Rotate : MonoBehaviour
{
    //在固定的轴转动的Vector3
    private Vector3 angle;

    // Use this for initialization
    void Start()
    {
        //获取游戏物体的旋转角度
        angle = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        //因为涉及到帧时间差,所以乘上Time.deltaTime
        angle.y += Time.deltaTime * 100;
        //转换为调用setter来更新eulerAngles
        transform.eulerAngles = angle;//每帧改变欧拉角
    }
}
