// Stand-in for the DOTween asset-store plug-in (DG.Tweening, DG.DOTweenPro): Transform.DORotate
// returns a tween that turns the object over its duration in scaled time, eased by SetEase, and
// calls OnComplete at the end. The tweens run on a hidden object, as DOTween's own do. Only what
// the scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutCubic }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal Ease ease;
        internal TweenCallback onComplete;

        internal bool Advance(float dt)
        {
            if (!target) return true;
            elapsed = Math.Min(duration, elapsed + dt);
            float t = duration <= 0 ? 1 : elapsed / duration;
            if (ease == Ease.OutCubic) t = 1 - (1 - t) * (1 - t) * (1 - t);
            target.localEulerAngles = Vector3.LerpUnclamped(from, to, t);
            if (elapsed < duration) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = new Tweener { target = target, from = target.localEulerAngles, to = endValue, duration = duration };
            DOTweenComponent.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent instance;

        internal static void Add(Tween t)
        {
            if (!instance)
            {
                instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(instance);
            }
            instance.tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray()) if (t.Advance(Time.deltaTime)) tweens.Remove(t);
        }
    }
}

namespace DG.DOTweenPro
{
    /// <summary>The Pro add-on's namespace: the scripts import it and call nothing in it.</summary>
    public static class DOTweenPro { }
}

namespace DarkTonic.MasterAudio
{
    /// <summary>Stand-in for the Master Audio plug-in's namespace: the scripts import it and call nothing in it.</summary>
    public class MasterAudio : MonoBehaviour { }
}
