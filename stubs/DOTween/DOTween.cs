// A small working replacement for DOTween (DG.Tweening): the tween list, updated once a frame by the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens advance once per frame here, after the game's frame code, and nothing shown advances
    /// them at any other point.
    /// </summary>
    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        internal static bool s_Muted;

        static DOTween()
        {
            PlayerLoop.FrameEnd += Update;
            PlayerLoop.Resetting += KillAll;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
        }

        static void Update()
        {
            float scaled = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.active || !t.isPlaying) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.DoKill();
                    continue;
                }
                try
                {
                    t.Advance(t.unscaled ? unscaled : scaled);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    t.DoKill();
                }
            }
        }

        static void KillAll()
        {
            foreach (Tween t in s_Tweens.ToArray()) t.DoKill();
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.active || t.target != target) continue;
                action(t);
                count++;
            }
            return count;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null || s_Muted) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}
