// Stands in for DOTween (DG.Tweening): the DOTween static class, the list of running tweens and the
// hidden "[DOTween]" updater object that advances them every frame by Time.deltaTime.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent updater;

        public static Sequence Sequence() => new Sequence();

        // Kills every tween.
        public static void Clear()
        {
            foreach (Tween t in tweens.ToArray()) Drop(t);
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
            if (updater == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Drop(Tween t)
        {
            t.alive = false;
            t.playing = false;
            tweens.Remove(t);
            if (t is Sequence s)
                foreach (Tween c in s.children) Drop(c);
        }

        // Callbacks may create or kill tweens, so this walks a copy.
        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.alive && t.sequence == null) t.Update(dt);
        }

        internal static void Destroyed(DOTweenComponent component)
        {
            if (!ReferenceEquals(component, updater)) return;
            updater = null;
            Clear();
        }
    }
}

namespace DG.Tweening.Core
{
    class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);

        void OnDestroy() => DOTween.Destroyed(this);
    }
}
