// Small working replacement for DOTween (DG.Tweening): colour fades of UI graphics, run frame by
// frame by a hidden "[DOTween]" object, as the real library does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear
    }

    public class Tween
    {
        internal Component target;
        internal Ease ease = Ease.Linear;
        internal bool killed;
    }

    public class Tweener : Tween
    {
        internal float from;
        internal float to;
        internal float duration;
        internal float elapsed;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            Tweener tween = new Tweener { target = target, from = target.color.a, to = endValue, duration = duration };
            TweenRunner.Add(tween);
            return tween;
        }

        /// <summary>
        /// complete is ignored and the fade stops where it is, whereas DOTween with true first
        /// jumps it to its end.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.Kill(target);
        }

        /// <summary>
        /// The ease is stored but never read, so every fade is linear, unlike DOTween.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner _runner;
        private readonly List<Tweener> _tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _runner = go.AddComponent<TweenRunner>();
            }
            _runner._tweens.Add(tween);
        }

        internal static int Kill(Component target)
        {
            if (_runner == null) return 0;
            List<Tweener> killed = _runner._tweens.Where(t => t.target == target).ToList();
            killed.ForEach(t => t.killed = true);
            _runner._tweens.RemoveAll(t => t.killed);
            return killed.Count;
        }

        private void Update()
        {
            foreach (Tweener tween in _tweens.ToList())
            {
                Graphic graphic = tween.target as Graphic;
                if (graphic == null || tween.killed)
                {
                    _tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float t = tween.duration <= 0 ? 1 : tween.elapsed / tween.duration;
                if (t >= 1) t = 1;
                Color c = graphic.color;
                c.a = tween.from + (tween.to - tween.from) * t;
                graphic.color = c;
                if (t >= 1) _tweens.Remove(tween);
            }
        }
    }
}
