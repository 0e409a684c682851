// Replacement for DOTween (DG.Tweening), an outside library with no package here: a small tween
// engine of its own with the calls that the scripts make. Tweens start on the frame after they are
// made, interpolate over the engine's simulated time and call OnComplete once, at their end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { Unset, Linear, OutQuad }

	public abstract class Tween
	{
		static readonly List<Tween> s_Active = new List<Tween>();

		internal float duration;
		internal float elapsed;
		internal bool started;
		internal bool completed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		static Tween()
		{
			Engine.tick += update;
			Engine.tweensPending = () => s_Active.Count > 0;
		}

		protected Tween(float duration)
		{
			this.duration = duration;
			s_Active.Add(this);
		}

		/// <summary>Reads the start value (on the first update).</summary>
		internal virtual void startup() { }

		/// <summary>Sets the value at the eased position 0..1.</summary>
		internal virtual void apply(float position) { }

		internal void detach() { s_Active.Remove(this); }

		/// <summary>Moves to a time since the start; true once it has reached its end.</summary>
		internal virtual bool goTo(float time)
		{
			if (!started)
			{
				started = true;
				startup();
			}
			elapsed = Math.Min(time, duration);
			float t = duration <= 0f ? 1f : elapsed / duration;
			apply(ease == Ease.Linear ? t : t * (2f - t));
			if (time < duration - 0.0001f || completed) return completed;
			completed = true;
			if (onComplete != null)
			{
				try { onComplete(); }
				catch (Exception e) { Engine.report(e); }
			}
			return true;
		}

		static void update(float deltaTime)
		{
			foreach (Tween tween in s_Active.ToList())
			{
				float time = tween.started ? tween.elapsed + deltaTime : deltaTime;
				if (tween.goTo(time)) s_Active.Remove(tween);
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Action startAction;
		readonly Action<float> applyAction;

		internal Tweener(float duration, Action startAction, Action<float> applyAction) : base(duration)
		{
			this.startAction = startAction;
			this.applyAction = applyAction;
		}

		internal override void startup() { if (startAction != null) startAction(); }
		internal override void apply(float position) { if (applyAction != null) applyAction(position); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

		internal Sequence() : base(0f) { ease = Ease.Linear; }

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence Append(Tween t)
		{
			t.detach();
			items.Add(new KeyValuePair<float, Tween>(duration, t));
			duration += t.duration;
			return this;
		}

		internal override bool goTo(float time)
		{
			foreach (KeyValuePair<float, Tween> item in items)
			{
				if (time >= item.Key && !item.Value.completed) item.Value.goTo(time - item.Key);
			}
			return base.goTo(time);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class DOTween
	{
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener(duration, () => from = getter(), p => setter(from + (endValue - from) * p));
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			Color from = default(Color);
			return new Tweener(duration, () => from = getter(), p => setter(new Color(
				from.r + (endValue.r - from.r) * p, from.g + (endValue.g - from.g) * p,
				from.b + (endValue.b - from.b) * p, from.a + (endValue.a - from.a) * p)));
		}

		public static Sequence Sequence() { return new Sequence(); }
	}

	public static class DOVirtual
	{
		/// <summary>Calls back once the delay has passed (simulated time has no scale to ignore).</summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Tweener t = new Tweener(delay, null, null);
			t.ease = Ease.Linear;
			t.onComplete = callback;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return DOTween.To(() => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return DOTween.To(() => target.fillAmount, f => target.fillAmount = f, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			// The snapping argument is ignored here. In DOTween, snapping set to true rounds the
			// moved value to whole numbers.
			return DOTween.To(() => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
		}
	}
}
