/*
 * Plays a list of sprites as a frame animation on either an Image or a SpriteRenderer on the same
 * object, also in edit mode. Enabling restarts at frame 0. Each time the interval passes it
 * advances one sprite, wrapping when isLoop is set and otherwise stopping on the last sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class UIFrame : MonoBehaviour
{
    public List<Sprite> SpriteList;
    public float perTime = 0.03f;
    public enum Type
    {
        UGUI,
        SpriteRenderer,
    }
    public Type playType;

    private int curFrameIndex;
    private float curTime;
    private bool keepLoop = true;
    public bool isLoop;
    private bool pause;

    private Image ImageCom;
    private SpriteRenderer sp;

    private void Awake()
    {
        InitParams();
    }

    void InitParams()
    {
        ImageCom = GetComponent<Image>();
        sp = GetComponent<SpriteRenderer>();
    }

    public void SetPause(bool pause)
    {
        this.pause = pause;
    }

    private void OnEnable()
    {
        curFrameIndex = 0;
        curTime = 0;
        this.keepLoop = true;

        UpdateSprite();
    }

    // Update is called once per frame
    void Update()
    {
        if (!keepLoop)
            return;
        if (this.pause)
            return;
        // A zero interval or an empty list halts the animation without error.
        if (SpriteList.Count == 0 || this.perTime == 0)
            return;
        curTime += Time.deltaTime;

        if (this.perTime < curTime)
        {
            // With 3 sprites, index 3 wraps to 0 when looping; otherwise it is pinned at 2, shown
            // once more, and updates stop until the object is re-enabled.
            if (curFrameIndex > SpriteList.Count - 1)
            {
                if (!isLoop)
                {
                    keepLoop = false;
                    curFrameIndex = SpriteList.Count - 1;
                }
                else {
                    curFrameIndex = curFrameIndex - SpriteList.Count;
                }
            }
            UpdateSprite();
            curFrameIndex += 1;
            // Time left over past the interval is dropped, so frames never catch up after a slow
            // frame.
            curTime = 0f;
        }
    }

    /// <summary>
    /// 刷新动画
    /// </summary>
    void UpdateSprite()
    {
        if (SpriteList == null || SpriteList.Count == 0)
            return;
        switch (playType)
        {
            case Type.UGUI:
                if (ImageCom)
                {
                    ImageCom.sprite = SpriteList[curFrameIndex];
                }
                break;
            case Type.SpriteRenderer:
                if (sp)
                {
                    sp.sprite = SpriteList[curFrameIndex];
                }
                break;
        }
    }

    /// <summary>
    /// 设置动画某一帧
    /// </summary>
    /// <param name="frame"></param>
    public void SetFrame(int frame)
    {
        // Clamps to a valid index, and does not restart a finished non-looping animation.
        curFrameIndex = Mathf.Clamp(frame, 0, SpriteList.Count - 1);
        UpdateSprite();
    }

}
