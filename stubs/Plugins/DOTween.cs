// Stands in for the DOTween tween library: the shortcut tweens the scripts start, advanced frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Func<Action<float>> begin; // 首帧取起始值, 返回按进度设值的方法
        Action<float> apply;

        // 前进 dt 秒, 到终点返回 true
        internal bool Step(float dt)
        {
            if (apply == null) apply = begin();
            elapsed += dt;
            float t = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            apply(t * (2 - t)); // 默认缓动 OutQuad
            return t >= 1f;
        }
    }

    public abstract class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub ignores snapping here, in DOLocalMove and in DOAnchorPos. In DOTween, passing
        /// true makes the tweened values snap to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenRunner.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 s = target.position;
                return t => target.position = TweenRunner.Lerp(s, endValue, t);
            }));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenRunner.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 s = target.localPosition;
                return t => target.localPosition = TweenRunner.Lerp(s, endValue, t);
            }));
        }

        // Fast: 每轴走最短角度
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenRunner.Add(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                Vector3 s = target.localEulerAngles;
                // Only Fast gets the shortest-angle path. Every other mode here lerps the Euler
                // angles straight to endValue, whereas DOTween's WorldAxisAdd and LocalAxisAdd add
                // endValue to the current rotation.
                Vector3 e = mode == RotateMode.Fast ? new Vector3(s.x + Delta(s.x, endValue.x), s.y + Delta(s.y, endValue.y), s.z + Delta(s.z, endValue.z)) : endValue;
                return t => target.localEulerAngles = TweenRunner.Lerp(s, e, t);
            }));
        }

        static float Delta(float from, float to) { return ((to - from) % 360f + 540f) % 360f - 180f; }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenRunner.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration, () =>
            {
                Vector2 s = target.anchoredPosition;
                return t => target.anchoredPosition = new Vector2(s.x + (endValue.x - s.x) * t, s.y + (endValue.y - s.y) * t);
            }));
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }
    }

    // 隐藏的常驻对象, 每帧推进所有补间
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner inst;
        readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (inst == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<TweenRunner>();
            }
            inst.tweens.Add(tween);
            return tween;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                // 目标已销毁: 补间作废, 不回调
                if (t.target == null) { tweens.Remove(t); continue; }
                if (!t.Step(Time.deltaTime)) continue;
                tweens.Remove(t);
                if (t.onComplete != null) t.onComplete();
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}
