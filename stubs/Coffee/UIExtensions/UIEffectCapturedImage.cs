// Stand-in for the Coffee UIEffect library's EffectArea and UIEffectCapturedImage: there is no renderer
// here, so Capture() only records that a capture was asked for.
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public enum EffectArea
    {
        RectTransform,
        Fit,
        Character,
    }

    public class UIEffectCapturedImage : RawImage
    {
        public int captureCount { get; private set; }

        public void Capture()
        {
            captureCount++;
            Debug.Log("UIEffectCapturedImage.Capture: " + name);
        }
    }
}
