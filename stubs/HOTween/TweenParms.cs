// Stand-in for HOTween's TweenParms: the properties a Tweener moves, found by name on its target.
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening.Core;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
	public class TweenParms : ABSTweenComponentParms
	{
		readonly List<KeyValuePair<string, object>> m_Props = new List<KeyValuePair<string, object>>();
		EaseType m_Ease = EaseType.EaseOutQuad;
		TweenDelegate.TweenCallback m_OnUpdate;

		public TweenParms Prop(string propName, object endVal)
		{
			m_Props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			m_Ease = easeType;
			return this;
		}

		public TweenParms IntId(int intId)
		{
			id = intId;
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType = LoopType.Restart)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallback function)
		{
			m_OnUpdate = function;
			return this;
		}

		internal static Func<float, float> Curve(EaseType ease)
		{
			string name = ease == EaseType.Linear ? "Linear" : ease.ToString().Substring(4);
			return t => Motion.Ease(name, t);
		}

		internal void Init(Motion m, object target, bool isFrom)
		{
			Init(m);
			if (m_OnUpdate != null) m.onUpdate = m_OnUpdate.Invoke;
			KeyValuePair<string, object>[] props = m_Props.ToArray();
			Func<float, float> ease = Curve(m_Ease);
			List<Action<float>> parts = new List<Action<float>>();
			m.setup = () => {
				foreach (KeyValuePair<string, object> p in props) parts.Add(Bind(target, p.Key, p.Value, ease, isFrom));
			};
			m.apply = t => {
				foreach (Action<float> part in parts) part(t);
			};
		}

		static Action<float> Bind(object target, string name, object end, Func<float, float> ease, bool isFrom)
		{
			PropertyInfo p = target.GetType().GetProperty(name);
			FieldInfo f = target.GetType().GetField(name);
			Action<object> set = v => {
				if (p != null) p.SetValue(target, v);
				else f.SetValue(target, v);
			};
			object cur = p != null ? p.GetValue(target) : f.GetValue(target);
			if (end is PlugVector3Path path)
			{
				Func<float, Vector3> at = path.Curve((Vector3)cur);
				return t => set(at(ease(t)));
			}
			if (cur is Quaternion q)
			{
				PlugQuaternion pq = end as PlugQuaternion;
				Vector3 a = q.eulerAngles, b = pq != null ? pq.m_End : (Vector3)end;
				if (pq != null) ease = Curve(pq.m_Ease);
				if (pq == null || !pq.m_Beyond360) b = new Vector3(a.x + Turn(b.x - a.x), a.y + Turn(b.y - a.y), a.z + Turn(b.z - a.z));
				return t => set(Quaternion.Euler(Vector3.LerpUnclamped(a, b, ease(t))));
			}
			if (cur is Vector3 && end is float s) end = new Vector3(s, s, s);
			object from = isFrom ? end : cur, to = isFrom ? cur : end;
			return t => set(Motion.Mix(from, to, ease(t)));
		}

		static float Turn(float d) { return ((d % 360f) + 540f) % 360f - 180f; }
	}
}
