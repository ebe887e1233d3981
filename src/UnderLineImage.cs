/*
 * Draws an underline under each rendered line of the Text on this object, using one child Image
 * per line. Update notes text changes, and OnRenderObject rebuilds the lines only when the noted
 * text differs from the last one drawn. Positions come from the Text's cached text generator.
 * Lines are pooled: the pool grows or shrinks to the line count, and each removed entry destroys
 * its object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UnderLineImage : MonoBehaviour
{
    public float UnderLineOffset;
    public Color UnderLineColor = Color.black;
    public float LineThick = 5f; 

    private Text text;
    private RectTransform textRectTransform;
    private string textCatch;
    private TextGenerator textGenerator;
    private string textInspected;
    private List<UnderLineImageRender> _Underlines = new List<UnderLineImageRender>();

    void Awake()
    {
        Init();
    }

    void Update()
    {
        CheckTextChanged();
    }

    void OnRenderObject()
    {
        UpdateText();
    } 

    void CheckTextChanged()
    {
        if (null == text)
        {
            return;
        }

        if (textInspected != text.text)
        {
            textInspected = text.text;
        }
    }

    void UpdateText()
    {
        if (textCatch != textInspected)
        {
            textCatch = textInspected;
            RenderUnderline();
        }
    }

    void Init()
    {
        text = transform.GetComponent<Text>();
        textRectTransform = gameObject.GetComponent<RectTransform>();
        textCatch = "";
        // The cached generator holds the layout of the last render, which RenderUnderline reads.
        textGenerator = text.cachedTextGenerator;
    }

    void ResizeUnderline(int newCount)
    {
        if (_Underlines == null) _Underlines = new List<UnderLineImageRender>();
        while (_Underlines.Count < newCount)
        {
            // New lines take the current UnderLineColor; existing lines keep the colour they were
            // created with.
            _Underlines.Add(new UnderLineImageRender(UnderLineColor, textRectTransform));
        }

        while (_Underlines.Count > newCount)
        {
            var render = _Underlines[_Underlines.Count - 1];
            render.OnDispose();
            _Underlines.Remove(render);
        }
    }

    private class UnderLineImageRender
    {
        public Image lineImage;
        public GameObject lineGameObject;
        public RectTransform lineRectTransform;

        public UnderLineImageRender(Color color, RectTransform pivoter)
        {
            this.lineGameObject = new GameObject("Underline");
            this.lineImage = lineGameObject.AddComponent<Image>();
            this.lineImage.color = color;
            this.lineRectTransform = this.lineGameObject.GetComponent<RectTransform>();
            this.lineRectTransform.SetParent(pivoter, false);
            // Anchors at the text's pivot so that anchoredPosition is measured from it.
            this.lineRectTransform.anchorMin = pivoter.pivot;
            this.lineRectTransform.anchorMax = pivoter.pivot;
        }

        public void OnDispose()
        {
            Destroy(this.lineGameObject);
        }

        ~UnderLineImageRender()
        {
            if (null != this.lineGameObject)
            {
                Destroy(this.lineGameObject);
            }
        }
    }    //UnderLineImageRender

    public void RenderUnderline()
    {        
        if (textGenerator.characterCount < 0)
        {
            return;
        }

        UICharInfo[] chars = textGenerator.GetCharactersArray();
        UILineInfo[] lines = textGenerator.GetLinesArray();
        // With no lines or no characters, all underlines are removed.
        if (lines.Length < 1 || chars.Length < 1)
        {
            this.ResizeUnderline(0);
            return;
        }

        Canvas canvas = gameObject.GetComponentInParent<Canvas>();
        // Converts generator pixel coordinates to canvas units; with a canvas scale factor of 2,
        // every value is halved.
        float scaleFactor = 1f / canvas.scaleFactor;
        this.ResizeUnderline(lines.Length);

        float lineHeight, charWidthOffset;
        int start, end;
        UnderLineImageRender render;
        for (int i = 0, count = lines.Length; i < count; i++)
        {
            lineHeight = lines[i].height;
            render = _Underlines[i];
            start = lines[i].startCharIdx;
            // For the last line, end is the final character and no half-width offset is added;
            // otherwise end is the last character before the next line starts.
            end = chars.Length - 1;

            if (i != count - 1)
            {
                end = lines[i + 1].startCharIdx - 1;
                charWidthOffset = chars[end].charWidth / 2f;
            }
            else
            {
                charWidthOffset = 0;
            }

            start = Mathf.Clamp(start, 0, chars.Length);
            end = Mathf.Clamp(end, 0, chars.Length);
            // X is the midpoint of the first and last character cursors plus the offset; y is one
            // line height below the first character's cursor, shifted by UnderLineOffset.
            render.lineRectTransform.anchoredPosition = new Vector2(
                scaleFactor * ((chars[start].cursorPos.x + chars[end].cursorPos.x) / 2.0f + charWidthOffset),
                scaleFactor * ((chars[start].cursorPos.y - ((lineHeight) * 1)) + UnderLineOffset)
                );
            // Width spans from the first to the last cursor plus the last character's width;
            // height is LineThick, which is not scaled.
            render.lineRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (scaleFactor * (Mathf.Abs(chars[start].cursorPos.x - chars[end].cursorPos.x) + chars[end].charWidth)));
            render.lineRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LineThick);
        }
    }
}
