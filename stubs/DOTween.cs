// Stand-in for DOTween (DG.Tweening): tweens on the engine's game time that reach their exact end
// values and then run OnComplete, with loops, eases, Complete/DOComplete and DOKill.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only five eases exist here, far fewer than DOTween offers.
    /// </summary>
    public enum Ease { Linear, InOutQuad, OutQuad, OutBack, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public class Tween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static Tween() { UnityEngine.Engine.FrameTick += Update; }

        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal Action begin;
        bool started;
        TweenCallback onComplete;

        internal Tween(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.begin = begin; this.apply = apply;
            active.Add(this);
        }

        internal void SetOnComplete(TweenCallback action) => onComplete = action;

        /// <summary>Jumps to the end value and runs OnComplete; a forever loop stops where it would end.</summary>
        public void Complete()
        {
            if (!active.Contains(this)) return;
            Start();
            apply(Eval(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1));
            Finish();
        }

        void Start()
        {
            if (started) return;
            started = true;
            begin();
        }

        void Finish()
        {
            active.Remove(this);
            onComplete?.Invoke();
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.OutBack: { const float c = 1.70158f; return 1 + (c + 1) * (float)Math.Pow(t - 1, 3) + c * (float)Math.Pow(t - 1, 2); }
                case Ease.OutElastic: return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        static void Update(float dt)
        {
            foreach (var tw in active.ToList())
            {
                if (!active.Contains(tw)) continue;
                if (tw.target is UnityEngine.Object o && o == null) { active.Remove(tw); continue; }
                tw.Start();
                tw.elapsed += dt;
                if (tw.elapsed < tw.duration) { tw.apply(tw.Eval(tw.Phase(tw.elapsed / tw.duration))); continue; }
                if (tw.loops >= 0 && tw.loopsDone + 1 >= tw.loops) { tw.apply(tw.Eval(tw.Phase(1))); tw.Finish(); continue; }
                tw.loopsDone++;
                tw.elapsed -= tw.duration;
                tw.apply(tw.Eval(tw.Phase(tw.elapsed / tw.duration)));
            }
        }

        float Phase(float t) => loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1 - t : t;
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action begin, Action<float> apply) : base(target, duration, begin, apply) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.SetOnComplete(action); return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = default, to = default;
            return new Tweener(target, duration, () => { from = get(); to = end(from); }, k => set(Vector3.LerpUnclamped(from, to, k)));
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => To(t, duration, () => t.localScale, v => t.localScale = v, _ => end);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);
        public static Tweener DOMove(this Transform t, Vector3 end, float duration) => To(t, duration, () => t.position, v => t.position = v, _ => end);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) => To(t, duration, () => t.localPosition, v => t.localPosition = v, _ => end);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            To(t, duration, () => t.localPosition, v => t.localPosition = v, from => new Vector3(from.x, end, from.z));
        /// <summary>
        /// The mode argument is ignored and the Euler angles are lerped straight to end, unlike
        /// DOTween, where RotateMode.Fast takes the shortest way and FastBeyond360 can turn past
        /// 360 degrees.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            To(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, _ => end);
        public static Tweener DOFade(this CanvasGroup g, float end, float duration)
        {
            float from = 0;
            return new Tweener(g, duration, () => from = g.alpha, k => g.alpha = from + (end - from) * k);
        }

        /// <summary>Completes every tween on this target.</summary>
        public static int DOComplete(this Component target)
        {
            var list = Tween.active.Where(tw => ReferenceEquals(tw.target, target)).ToList();
            foreach (var tw in list) tw.Complete();
            return list.Count;
        }

        /// <summary>Stops every tween on this target without OnComplete.</summary>
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes an optional complete flag that completes the tweens
            // before killing them; this stub has none and always kills without completing.
            return Tween.active.RemoveAll(tw => ReferenceEquals(tw.target, target));
        }
    }
}
