using UnityEngine;
using UnityEngine.UI;

namespace Emoji
{
    /// <summary>
    /// Emoji written into a message as "[Name]", e.g. "[Student] +5".
    /// </summary>
    public enum EmojiID
    {
        Student,
    }

    /// <summary>
    /// A message line that may hold emoji tags.
    /// </summary>
    public class EmojiMessage : MonoBehaviour
    {
        public Text _Text;

        public void SetMessage(string message)
        {
            _Text.text = message;
        }
    }
}
