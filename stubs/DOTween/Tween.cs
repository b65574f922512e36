// A small working replacement for DOTween (DG.Tweening): tweens, tweeners and sequences.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool unscaled;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool started;
        internal float position;
        internal TweenCallback onComplete;
        /// <summary>
        /// Nothing here ever calls onRewind; in DOTween it runs when the tween is rewound.
        /// </summary>
        internal TweenCallback onRewind;

        internal const float Epsilon = 0.0001f;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // Shows the tween as it is at the given time from its start (all loops counted).
        internal void Goto(float time)
        {
            int loop = 0;
            float p = 1f;
            if (duration > 0f)
            {
                loop = (int)(time / duration);
                p = (time - loop * duration) / duration;
                if (loops >= 0 && loop >= loops)
                {
                    loop = loops - 1;
                    p = 1f;
                }
            }
            else if (loops > 0)
            {
                loop = loops - 1;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            if (!started)
            {
                started = true;
                Startup();
            }
            Apply(p, loopType == LoopType.Incremental ? loop : 0);
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Apply(float p, int loop);

        internal void Advance(float deltaTime)
        {
            position += deltaTime;
            bool done = loops >= 0 && position >= FullDuration - Epsilon;
            if (done) position = FullDuration;
            Goto(position);
            if (done) Finish();
        }

        internal void Finish()
        {
            isComplete = true;
            isPlaying = false;
            DOTween.Call(onComplete);
            if (autoKill) DoKill();
        }

        internal void DoKill()
        {
            active = false;
            isPlaying = false;
            DOTween.Remove(this);
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (!active || isComplete || loops < 0) return;
            DOTween.s_Muted = !withCallbacks;
            try
            {
                position = FullDuration;
                Goto(position);
                Finish();
            }
            finally
            {
                DOTween.s_Muted = false;
            }
        }

        internal void DoPlay()
        {
            if (active && !isComplete) isPlaying = true;
        }
    }

    public class Tweener : Tween
    {
        readonly Action m_Startup;
        readonly Action<float, int> m_Set;

        internal Tweener(object target, float duration, Action startup, Action<float, int> set)
        {
            this.target = target;
            this.duration = duration;
            m_Startup = startup;
            m_Set = set;
            DOTween.Add(this);
        }

        internal override void Apply(float p, int loop)
        {
            m_Set(EaseFunctions.Evaluate(ease, p), loop);
        }

        internal override void Startup()
        {
            if (m_Startup != null) m_Startup();
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Children = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            if (t.loops < 0) t.loops = 1;
            m_Children.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        internal override void Apply(float p, int loop)
        {
            float time = EaseFunctions.Evaluate(ease, p) * duration;
            foreach (KeyValuePair<float, Tween> child in m_Children)
            {
                Tween t = child.Value;
                float local = time - child.Key;
                if (local < 0f && !t.started) continue;
                float full = t.FullDuration;
                bool end = local >= full - Epsilon;
                local = end ? full : Math.Max(local, 0f);
                t.Goto(local);
                if (end && !t.isComplete)
                {
                    t.isComplete = true;
                    DOTween.Call(t.onComplete);
                }
                else if (!end)
                {
                    t.isComplete = false;
                }
            }
        }
    }
}
