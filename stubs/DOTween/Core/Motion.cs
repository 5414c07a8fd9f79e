// Stand-in for the tween engines of DOTween and HOTween: the frame-driven core both stand-ins share.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	internal sealed class Motion
	{
		internal static readonly List<Motion> DOTweens = new List<Motion>();
		internal static readonly List<Motion> HOTweens = new List<Motion>();

		sealed class Item
		{
			internal float at;
			internal Motion motion;
			internal Action call;
			internal bool fired;
		}

		internal List<Motion> group;
		internal object id;
		internal object target;
		internal float duration;
		internal int loops = 1;
		internal bool yoyo;
		internal bool speedBased;
		internal Action setup;
		internal Action<float> apply;
		internal Action onUpdate;
		internal Action onComplete;
		internal bool playing;
		internal bool started;
		internal bool done;
		internal bool killed;
		internal float position;
		List<Item> m_Items;

		static Motion()
		{
			EngineHost.OnFrame += Tick;
			EngineHost.OnReset += Clear;
		}

		internal Motion(List<Motion> group, bool sequence)
		{
			this.group = group;
			group.Add(this);
			if (sequence) m_Items = new List<Item>();
		}

		internal float Total { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

		internal bool IsDead { get { return target is UnityEngine.Object o && o == null; } }

		static void Tick()
		{
			Run(DOTweens);
			Run(HOTweens);
		}

		static void Run(List<Motion> list)
		{
			if (list.Count == 0) return;
			float dt = Time.deltaTime;
			foreach (Motion m in list.ToArray())
			{
				if (!m.playing || m.killed) continue;
				if (m.IsDead)
				{
					m.Kill(false);
					continue;
				}
				try
				{
					m.Render(m.position + dt, true, true);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m.Kill(false);
				}
			}
		}

		static void Clear()
		{
			foreach (Motion m in DOTweens) m.killed = true;
			foreach (Motion m in HOTweens) m.killed = true;
			DOTweens.Clear();
			HOTweens.Clear();
		}

		internal static int Count(List<Motion> list, bool finiteOnly)
		{
			int n = 0;
			foreach (Motion m in list) if (m.playing && (!finiteOnly || m.loops >= 0)) n++;
			return n;
		}

		internal void Insert(float at, Motion child)
		{
			child.group.Remove(child);
			child.group = null;
			m_Items.Add(new Item { at = at, motion = child });
			duration = Math.Max(duration, at + child.Total);
		}

		internal void InsertCall(float at, Action call)
		{
			m_Items.Add(new Item { at = at, call = call });
			duration = Math.Max(duration, at);
		}

		internal void Prime()
		{
			started = true;
			setup();
			apply(0f);
		}

		internal void Complete(bool inner)
		{
			if (killed || done || loops < 0) return;
			if (IsDead) Kill(false);
			else Render(Total, true, inner);
		}

		internal void Kill(bool complete)
		{
			if (killed) return;
			if (complete) Complete(true);
			killed = true;
			playing = false;
			if (group != null) group.Remove(this);
		}

		// Moves to time "to": own callbacks fire if "own", those of nested tweens if "inner".
		void Render(float to, bool own, bool inner)
		{
			if (!started)
			{
				started = true;
				if (setup != null) setup();
			}
			float from = position;
			position = Math.Min(to, Total);
			if (m_Items != null) RenderItems(from, position, inner);
			else apply(Fraction(position));
			if (killed) return;
			if (own && onUpdate != null) onUpdate();
			if (position < Total || done) return;
			done = true;
			if (group != null) group.Remove(this);
			if (own && onComplete != null) onComplete();
		}

		float Fraction(float t)
		{
			if (duration <= 0f) return 1f;
			int loop = (int)(t / duration);
			float local = t - loop * duration;
			if (loops >= 0 && loop >= loops)
			{
				loop = loops - 1;
				local = duration;
			}
			float f = local / duration;
			return yoyo && loop % 2 == 1 ? 1f - f : f;
		}

		void RenderItems(float from, float to, bool inner)
		{
			if (duration <= 0f)
			{
				RunItems(0f, inner);
				return;
			}
			int loopFrom = (int)(from / duration);
			int loopTo = to >= Total ? loops - 1 : (int)(to / duration);
			for (int l = loopFrom; l <= loopTo && !killed; l++)
			{
				// Every loop rewinds and replays the items forward, yoyo or not. DOTween plays a
				// Yoyo-looped sequence backward on every second loop.
				if (l > loopFrom) Rewind();
				RunItems(l < loopTo ? duration : to - l * duration, inner);
			}
		}

		void RunItems(float t, bool inner)
		{
			for (int i = 0; i < m_Items.Count && !killed; i++)
			{
				Item it = m_Items[i];
				if (t < it.at) continue;
				if (it.call != null)
				{
					if (it.fired) continue;
					it.fired = true;
					if (inner) it.call();
					continue;
				}
				Motion c = it.motion;
				if (c.killed || c.done) continue;
				if (c.IsDead) c.killed = true;
				else c.Render(t - it.at, inner, inner);
			}
		}

		void Rewind()
		{
			for (int i = m_Items.Count - 1; i >= 0; i--)
			{
				Item it = m_Items[i];
				it.fired = false;
				Motion c = it.motion;
				if (c == null || !c.started || c.killed) continue;
				c.done = false;
				c.position = 0f;
				if (c.m_Items != null) c.Rewind();
				else if (!c.IsDead) c.apply(c.Fraction(0f));
			}
		}

		internal static object Mix(object a, object b, float t)
		{
			switch (a)
			{
				case Vector3 v: return Vector3.LerpUnclamped(v, (Vector3)b, t);
				case Vector2 v:
					Vector2 w = (Vector2)b;
					return new Vector2(Mix(v.x, w.x, t), Mix(v.y, w.y, t));
				case Color c:
					Color d = (Color)b;
					return new Color(Mix(c.r, d.r, t), Mix(c.g, d.g, t), Mix(c.b, d.b, t), Mix(c.a, d.a, t));
				default: return Mix((float)a, (float)b, t);
			}
		}

		static float Mix(float a, float b, float t) { return a + (b - a) * t; }

		// Penner's easing curves, by the name both libraries share (InQuad, OutBack, ...).
		internal static float Ease(string name, float t)
		{
			const float s = 1.70158f, s2 = s * 1.525f;
			float u = t - 1f;
			switch (name)
			{
				case "InQuad": return t * t;
				case "OutQuad": return -t * (t - 2f);
				case "InOutQuad": return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
				case "InCubic": return t * t * t;
				case "InOutCubic": return t < 0.5f ? 4f * t * t * t : 1f + 4f * u * u * u;
				case "InQuart": return t * t * t * t;
				case "InOutQuint": return t < 0.5f ? 16f * t * t * t * t * t : 1f + 16f * u * u * u * u * u;
				case "OutSine": return (float)Math.Sin(t * Math.PI / 2);
				case "InOutSine": return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
				case "InCirc": return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
				case "InExpo": return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
				case "OutExpo": return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case "InBack": return t * t * ((s + 1f) * t - s);
				case "OutBack": return u * u * ((s + 1f) * u + s) + 1f;
				case "InOutBack":
					float d = 2f * t, e = d - 2f;
					return t < 0.5f ? d * d * ((s2 + 1f) * d - s2) / 2f : (e * e * ((s2 + 1f) * e + s2) + 2f) / 2f;
				case "OutElastic":
					return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
				case "OutBounce":
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default: return t;
			}
		}
	}
}
