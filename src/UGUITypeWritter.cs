/*
 * Reveals rich-text messages one visible character at a time on a UGUI Text, and plays a list of
 * such messages in order. The component's Play initializes the first message. Each frame its
 * Update asks the current message for its partly revealed string and shows it after the full text
 * of every finished message, one per line. Each message advances a timer scaled by write speed and
 * an acceleration multiplier. It rebuilds its visible prefix from scratch and keeps tags balanced,
 * so the partial string still parses as rich text.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Text.RegularExpressions;
using UnityEngine.UI;

[System.Serializable]
public class MessageForWritter
{
    private class RichTextInfo
    {
        public string RichTextTag;
        public int index;

        public bool Compare(RichTextInfo b)
        {
            // True when one tag equals the other with a slash inserted after its first character,
            // so "<b>" and "</b>" compare equal in either order.
            if (RichTextTag.Insert(1, "/") == b.RichTextTag || b.RichTextTag.Insert(1, "/") == RichTextTag)
                return true;
            return false;
        }
    }

    public string _text;

    private float _waitForComplete;


    private float _writeSpeed = 10;
    private float _writterTimer;
    private float _delayTimer;
    public bool _isComplete { get; private set; }
    public float _accelMult { get; set; }

    private StringBuilder _Buffer;
    private List<char> _OpenedTags;

    public MessageForWritter(string textToShow)
    {
        this._text = textToShow;
    }

    private int changeValueStrippedLength;
    public void Init(float writeSpeed,float perTextDelay)
    {
        _Buffer = new StringBuilder();
        _OpenedTags = new List<char>();
        // Counts only characters outside <...> tags, so tags cost no typing time; "<b>Hi</b>!"
        // gives 3.
        changeValueStrippedLength = Regex.Replace(_text, "<[^>]*>", "").Length;
        _isComplete = false;
        _writterTimer = 0f;
        _delayTimer = 0f;
        this._writeSpeed = writeSpeed;
        _accelMult = 1;
        _waitForComplete = perTextDelay;
    }

    public string Update()
    {
        // A null or empty text, or a message whose Init was never called, finishes at once and
        // shows nothing.
        if (string.IsNullOrEmpty(_text) || _Buffer == null)
        {
            _isComplete = true;
            return "";
        }

        // The acceleration multiplier scales both the typing rate and the wait after the last
        // character.
        float writeTimeDt = Time.deltaTime * _accelMult;
        _writterTimer += writeTimeDt * _writeSpeed;

        var toShow = Mathf.Min((int)_writterTimer, changeValueStrippedLength);
        // Once every visible character is out, the message waits perTextDelay, in accelerated
        // seconds, before reporting complete.
        if (toShow >= changeValueStrippedLength)
        {
            _delayTimer += writeTimeDt;
            if (_delayTimer >= _waitForComplete)
            {
                _isComplete = true;
            }
        }

        // The visible prefix is rebuilt from the start every frame rather than extended.
        _Buffer.Remove(0, _Buffer.Length);

        return Append(_text,0, toShow, true).ToString();
    }


    /// <summary>
    /// Copies the first length visible characters of value into the buffer and counts tags as free:
    /// each tag is copied whole and length grows by its size. Tags still open at the cut are then
    /// closed with tags taken from the text that follows. For "&lt;b&gt;Hi&lt;/b&gt;!" with length
    /// 1, "&lt;b&gt;" is copied and length becomes 4, then "H" is added, then the later
    /// "&lt;/b&gt;" matches the open 'b' and is appended, giving "&lt;b&gt;H&lt;/b&gt;".
    /// </summary>
    private StringBuilder Append(string value, int startIndex, int length, bool richTextEnabled)
    {
        if (!richTextEnabled)
        {
            _Buffer.Append(value, startIndex, length);
            return _Buffer;
        }

        _OpenedTags.Clear();
        bool isOpeningTag = false;
        int valueLength = value.Length;
        int i = 0;
        for (;i < length;i++)
        {
            char c = value[i];
            if (c == '<')
            {
                bool isWasOpeningTag = isOpeningTag;


                char next = i < valueLength - 1 ? value[i + 1] : '\0';
                // A '<' that is the very last character also counts as opening.
                isOpeningTag = i >= valueLength - 1 || next != '/';
                if (isOpeningTag)
                {
                    // Records the tag's first letter; a '#' colour shorthand is stored as 'c' so
                    // that a later "</color>" closes it.
                    _OpenedTags.Add(next == '#' ? 'c' : next);
                }
                else
                {
                    _OpenedTags.RemoveAt(_OpenedTags.Count - 1);
                }

                Match openingMatch = Regex.Match(value.Substring(i), "<.*?(>)");
                if (openingMatch.Success)
                {
                    // When two closing tags come in a row, the matching opening tag is searched
                    // for backwards and prepended to the buffer.
                    if (!isOpeningTag && !isWasOpeningTag)
                    {
                        char tagType = value[i+1];

                        char[] finds;
                        if (tagType == 'c')
                            finds = new char[] {'#','c'};
                        else 
                            finds = new char[] {tagType};
                        for (int j = i-1;j > -1;j--)
                        {
                            if (value[j] == '<' && value[j+1] != '/'  && System.Array.IndexOf(finds,value[j+2]) != -1)
                            {
                                _Buffer.Insert(0, value.Substring(j, value.IndexOf('>',j) + 1 - j));
                                break;
                            }
                        }
                    }

                    _Buffer.Append(openingMatch.Value);
                    // Group 1 is the '>', so this is the tag's full length, and i jumps past the
                    // tag.
                    int matchLength = openingMatch.Groups[1].Index + 1;
                    length += matchLength;
                    startIndex += matchLength;
                    i += matchLength - 1;
                }
            }
            else if (i >= startIndex)
            {
                _Buffer.Append(c);
            }
        }

        if (_OpenedTags.Count > 0 && i < valueLength - 1)
        {
            while (_OpenedTags.Count > 0 && i < valueLength - 1)
            {
                Match closingMatch = Regex.Match(value.Substring(i), "(</).*?>");
                if (!closingMatch.Success)
                    break;
                // Closing tags that don't match the innermost open tag are skipped without being
                // copied.
                if (closingMatch.Value[2] == _OpenedTags[_OpenedTags.Count - 1])
                {
                    _Buffer.Append(closingMatch.Value);
                    _OpenedTags.RemoveAt(_OpenedTags.Count - 1);
                }
                i += closingMatch.Value.Length;
            }
        }
        return _Buffer;
    }

}

public class UGUITypeWritter : MonoBehaviour
{
    public MessageForWritter[] _writterMessage;
    public Text _text;

    public float _writeSpeed;
    public float _perTextDelay;

    private List<string> _messageHistory;
    private string _historyInBorad;
    private int _currentMessageIndex;

    private bool _isPlay;

    public bool _isComplete { get; private set; }

    public void SetMessage(string message)
    {
        // Replaces the whole queue with one message; playback starts only with Play.
        _writterMessage = new MessageForWritter[] { new MessageForWritter(message) }; 
    }

    public void Reset()
    {
        _isPlay = false;
        _isComplete = false;
        _currentMessageIndex = 0;
        _historyInBorad = "";
        if (_text)
        {
            _text.text = "";
        }
        else
        {
            Debug.LogError("Null Txt In TypeWritter");
        }
    }

    public void Clear()
    {
        Reset();
        _writterMessage = null;
        _messageHistory = null;
    }

    public void Play()
    {
        if (_writterMessage == null || _writterMessage.Length == 0)
            return;
        Reset();
        _isPlay = true;
        // Only the first message is initialized here; each later one is initialized when the one
        // before it completes.
        _writterMessage[0].Init(_writeSpeed,_perTextDelay);
        _messageHistory = new List<string>();
    }

    public void TextAccel(float mult)
    {
        if (!_isPlay)
            return;
        if (_currentMessageIndex >= _writterMessage.Length)
            return;
        // Affects only the current message; Init resets the multiplier to 1 when the next message
        // starts.
        _writterMessage[_currentMessageIndex]._accelMult = mult;
    }

    public UnityEvent onComplete;

    void Update()
    {
        if (!_isPlay)
            return;

        if (_currentMessageIndex >= _writterMessage.Length)
        {
            _isPlay = false;
            return;
        }

        // A finished message's full text goes into history before moving on, and the next
        // message's first Update runs in the same frame.
        if (_writterMessage[_currentMessageIndex]._isComplete)
        {
            _messageHistory.Add(_writterMessage[_currentMessageIndex]._text);
            UpdateBoradHistory();

            _currentMessageIndex++;
            if (_currentMessageIndex >= _writterMessage.Length)
            {
                _isPlay = false;
                _isComplete = true;
                if (onComplete != null)
                    onComplete.Invoke();
                return;

            }
            _writterMessage[_currentMessageIndex].Init(_writeSpeed,_perTextDelay);
        }

        var text = _writterMessage[_currentMessageIndex].Update();
        _text.text = string.Format("{0}{1}",_historyInBorad,text);
    }

    void UpdateBoradHistory()
    {
        if (!_isPlay) return;

        // Each finished message becomes its own line, with a trailing newline so the current
        // message starts on a fresh line.
        StringBuilder sb = new StringBuilder();
        foreach (var record in _messageHistory)
        {
            sb.Append(record);
            sb.Append('\n');
        }
        _historyInBorad = sb.ToString();
    }
}
