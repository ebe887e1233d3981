// Stand-in for UnityEngine's renderers, Canvas, CanvasGroup and Animator. Nothing is drawn. The Animator has
// no controller or clips: Play switches to the named state, which lasts a fixed 1 second from when it was
// played; parameters are plain stored values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class TrailRenderer : Renderer
    {
        // Drops the trail's points; there are none to drop here.
        public void Clear()
        {
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private float m_ScaleFactor = 1f;

        public float scaleFactor
        {
            get => m_ScaleFactor;
            set => m_ScaleFactor = value;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp(value, 0f, 1f);
        }

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        public bool blocksRaycasts
        {
            get => m_BlocksRaycasts;
            set => m_BlocksRaycasts = value;
        }

        // False when an enabled CanvasGroup on t or a parent of it has the flag off.
        internal static bool Allows(Transform t, Func<CanvasGroup, bool> flag)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !flag(group))
                    return false;
            }
            return true;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        const float StateLength = 1f;

        private string m_State = "";
        private float m_StateStart;
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        // Stand-in member: the name of the state last played.
        public string currentStateName => m_State;

        // NegativeInfinity keeps the current time when the state is already playing; otherwise the state
        // starts at normalizedTime (negative counts as 0).
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime) && stateName == m_State)
                return;
            float offset = float.IsInfinity(normalizedTime) || normalizedTime < 0 ? 0 : normalizedTime;
            m_State = stateName;
            m_StateStart = Time.time - offset * StateLength;
        }

        public void SetTrigger(string name) => m_Bools[name] = true;

        public void SetBool(string name, bool value) => m_Bools[name] = value;

        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool value) && value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo
            {
                normalizedTime = (Time.time - m_StateStart) / StateLength,
                length = StateLength,
            };
        }
    }
}
