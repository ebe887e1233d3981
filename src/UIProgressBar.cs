using UnityEngine;
using UnityEngine.UI;
using System;

public class UIProgressBar : MonoBehaviour {
    /// <summary>
    /// 显示当前进度的文本组件
    /// </summary>
    public Text _Text;
    /// <summary>
    /// 进度条组件
    /// </summary>
    public Image _FillImage;

    /// <summary>
    /// 设置文本修改的内容
    /// </summary>
    public Func<float, float, string> _SetText = (cur, max) => { return string.Format("{0}/{1}", (int)cur, (int)max); };


    private float _Cur;
    private float _Max;
  
    /// <summary>
    /// 刷新进度条
    /// </summary>
    /// <param name="cur">当前进度</param>
    /// <param name="max">最大进度</param>
    public void SetProgress(float cur, float max)
    {
        _Max = max;
        // The text receives the clamped value, e.g. SetProgress(12, 10) shows "10/10" and the fill
        // is 1.
        _Cur = Mathf.Clamp(cur, 0, _Max);

        _Text.text = _SetText(_Cur, _Max);
        // If max is 0 the division does not give a number between 0 and 1.
        _FillImage.fillAmount = _Cur / _Max;
    }
}
