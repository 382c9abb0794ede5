// Stand-in for the DOTween tween library (DG.Tweening): move, scale and rotate tweens with eases,
// From, loops, callbacks and sequences, advanced each frame by a hidden updater that survives scene
// loads. Written for this project from the calls its scripts make.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, InOutQuad, OutExpo, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed, started;

        /// <summary>
        /// With complete true, this stub only calls onComplete and leaves the target where it is.
        /// DOTween's Kill(true) first moves the tween to its end values.
        /// </summary>
        public void Kill(bool complete = false)
        {
            killed = true;
            if (complete) onComplete?.Invoke();
        }

        internal abstract bool TargetGone { get; }
        internal abstract void Startup();
        internal abstract void Goto(float time);

        // Advances by dt; true once the tween has finished or been killed.
        internal bool Advance(float dt)
        {
            if (killed || TargetGone) return true;
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            bool done = loops >= 0 && elapsed >= duration * loops;
            float t = done ? duration * loops : elapsed;
            int loop = duration <= 0 ? 0 : (int)(t / duration);
            float inLoop = duration <= 0 ? 0 : t - loop * duration;
            if (done && loops > 0) { loop = loops - 1; inLoop = duration; }
            Goto(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - inLoop : inLoop);
            if (done) { killed = true; onComplete?.Invoke(); }
            return done;
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Transform target;
        private readonly bool shortest;
        internal Vector3 from, to;
        private bool fromSet;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, bool shortest = false)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.shortest = shortest;
            to = end;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override bool TargetGone => target == null;

        internal override void Startup()
        {
            if (fromSet) return;
            from = getter();
            if (shortest) to = new Vector3(Near(from.x, to.x), Near(from.y, to.y), Near(from.z, to.z));
        }

        private static float Near(float a, float b) => a + (float)(((b - a) % 360 + 540) % 360 - 180);

        internal void MakeFrom(bool isRelative)
        {
            Vector3 current = getter();
            from = isRelative ? current + to : to;
            to = current;
            fromSet = true;
            setter(from);
        }

        internal override void Goto(float time) =>
            setter(Vector3.LerpUnclamped(from, to, DOTween.Evaluate(ease, duration <= 0 ? 1 : time / duration)));
    }

    public class Sequence : Tween
    {
        private readonly List<(Tween tween, float at)> items = new List<(Tween, float)>();

        internal Sequence() => DOTween.Add(this);

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            items.Add((t, duration));
            duration += t.duration;
            return this;
        }

        internal override bool TargetGone => items.Any(i => i.tween.TargetGone);

        internal override void Startup()
        {
            foreach (var i in items) { i.tween.started = true; i.tween.Startup(); }
        }

        internal override void Goto(float time)
        {
            foreach (var i in items) i.tween.Goto(Math.Clamp(time - i.at, 0, i.tween.duration));
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static Updater updater;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<Updater>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static void Update()
        {
            foreach (Tween t in tweens.ToList())
                if (t.Advance(Time.deltaTime)) tweens.Remove(t);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float u = t - 1;
                    return 1 + u * u * ((s + 1) * u + s);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        private class Updater : MonoBehaviour
        {
            private void Update() => DOTween.Update();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here. DOTween rounds the moved values to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        // Fast takes the shortest way to the end angles; FastBeyond360 turns through the whole difference.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode == RotateMode.Fast);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T From<T>(this T t, bool isRelative) where T : Tweener { t.MakeFrom(isRelative); return t; }
    }
}
