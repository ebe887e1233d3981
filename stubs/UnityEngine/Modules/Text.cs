// Stand-in for UnityEngine's TextGenerator and the UIVertex/UICharInfo/UILineInfo structs. There is no font:
// a Text's cachedTextGenerator lays out the Text's current text each time it is asked, from the top-left
// of its rect, with a fixed character width of fontSize * 0.5 and a line height of fontSize; lines split
// at '\n' ('\n' counts as a character of width 0 at the end of its line).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
    }

    public sealed class TextGenerator
    {
        private readonly Text m_Text;

        internal TextGenerator(Text text)
        {
            m_Text = text;
        }

        private string text => m_Text.text ?? "";

        public int characterCount => text.Length;

        public UICharInfo[] GetCharactersArray()
        {
            string s = text;
            float width = m_Text.fontSize * 0.5f, height = m_Text.fontSize;
            Rect r = m_Text.rectTransform.rect;
            var chars = new UICharInfo[s.Length];
            float x = r.xMin, y = r.yMax;
            for (int i = 0; i < s.Length; i++)
            {
                bool newline = s[i] == '\n';
                chars[i] = new UICharInfo { cursorPos = new Vector2(x, y), charWidth = newline ? 0f : width };
                if (newline)
                {
                    x = r.xMin;
                    y -= height;
                }
                else
                {
                    x += width;
                }
            }
            return chars;
        }

        public UILineInfo[] GetLinesArray()
        {
            string s = text;
            int height = m_Text.fontSize;
            var lines = new List<UILineInfo> { new UILineInfo { startCharIdx = 0, height = height } };
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\n')
                    lines.Add(new UILineInfo { startCharIdx = i + 1, height = height });
            }
            return lines.ToArray();
        }
    }
}
