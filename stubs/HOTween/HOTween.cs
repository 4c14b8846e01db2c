// Stands in for HOTween: tweens int, float, Vector3 and Color fields or properties on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseOutQuad }

	public enum LoopType { Yoyo }

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease;
		internal int loops = 1;
		internal string id;
		internal Action onUpdate, onComplete;

		public TweenParms Prop(string name, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(name, endValue));
			return this;
		}

		public TweenParms Ease(EaseType ease)
		{
			this.ease = ease;
			return this;
		}

		/// <summary>
		/// A count of -1, which HOTween treats as endless, makes the tween finish on its first
		/// frame in this stub.
		/// </summary>
		public TweenParms Loops(int loops, LoopType type)
		{
			this.loops = loops;
			return this;
		}

		public TweenParms Id(string id)
		{
			this.id = id;
			return this;
		}

		public TweenParms OnUpdate(Action action)
		{
			onUpdate = action;
			return this;
		}

		public TweenParms OnComplete(Action action)
		{
			onComplete = action;
			return this;
		}
	}

	public static class HOTween
	{
		internal static readonly List<Tweener> running = new List<Tweener>();

		static HOTween()
		{
			Engine.onFrame += () =>
			{
				foreach (var t in running.ToArray())
					if (t.playing)
						t.Step(Time.deltaTime);
			};
		}

		public static Tweener To(object target, float seconds, TweenParms p)
		{
			var t = new Tweener(target, seconds, p);
			t.Begin();
			return t;
		}

		public static void Complete(string id)
		{
			foreach (var t in running.ToArray())
				if (t.playing && t.p.id == id)
					t.Finish();
		}
	}

	public class Tweener
	{
		object target;
		float seconds;
		double time;
		internal TweenParms p;
		List<MemberInfo> members = new List<MemberInfo>();
		List<object> from = new List<object>(), to = new List<object>();
		internal bool playing;
		internal Tweener next;

		internal Tweener(object target, float seconds, TweenParms p)
		{
			this.target = target;
			this.seconds = seconds;
			this.p = p;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (var prop in p.props)
			{
				MemberInfo m = null;
				for (var type = target.GetType(); type != null && m == null; type = type.BaseType)
					m = (MemberInfo)type.GetField(prop.Key, flags) ?? type.GetProperty(prop.Key, flags);
				if (m == null)
					continue;
				members.Add(m);
				to.Add(Convert.ChangeType(prop.Value, m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType));
			}
		}

		internal void Begin()
		{
			from.Clear();
			foreach (var m in members)
				from.Add(m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target));
			time = 0;
			playing = true;
			HOTween.running.Add(this);
		}

		internal void Stop()
		{
			playing = false;
			HOTween.running.Remove(this);
		}

		bool Dead()
		{
			return target is UnityEngine.Object o && o == null;
		}

		internal void Step(float dt)
		{
			if (Dead())
			{
				Stop();
				return;
			}
			time += dt;
			if (time >= seconds * p.loops)
			{
				Finish();
				return;
			}
			int pass = (int)(time / seconds);
			float t = (float)(time / seconds - pass);
			if (pass % 2 == 1)
				t = 1 - t;
			if (p.ease == EaseType.EaseOutQuad)
				t = 1 - (1 - t) * (1 - t);
			for (int i = 0; i < members.Count; i++)
				Set(members[i], Lerp(from[i], to[i], t));
			p.onUpdate?.Invoke();
		}

		internal void Finish()
		{
			Stop();
			if (Dead())
				return;
			for (int i = 0; i < members.Count; i++)
				Set(members[i], p.loops % 2 == 0 ? from[i] : to[i]);
			p.onUpdate?.Invoke();
			p.onComplete?.Invoke();
			next?.Begin();
		}

		void Set(MemberInfo m, object value)
		{
			if (m is FieldInfo f)
				f.SetValue(target, value);
			else
				((PropertyInfo)m).SetValue(target, value);
		}

		static object Lerp(object a, object b, float t)
		{
			switch (a)
			{
				case int i:
					return (int)Math.Round(i + ((int)b - (double)i) * t);
				case float f:
					return f + ((float)b - f) * t;
				case Vector3 v:
					var w = (Vector3)b;
					return new Vector3(v.x + (w.x - v.x) * t, v.y + (w.y - v.y) * t, v.z + (w.z - v.z) * t);
				case Color c:
					var d = (Color)b;
					return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
			}
			return b;
		}
	}

	public class SequenceParms
	{
	}

	public class Sequence
	{
		Tweener first, last;

		/// <summary>
		/// The parameters are ignored in this stub.
		/// </summary>
		public Sequence(SequenceParms p)
		{
		}

		public void Append(Tweener t)
		{
			t.Stop();
			if (last == null)
				first = t;
			else
				last.next = t;
			last = t;
		}

		public void Play()
		{
			first?.Begin();
		}
	}
}
