// A plain stand-in for the Unity engine, not the engine: only the members that the library,
// its example and its tests call. No frames pass, so fades and cross-fades take effect at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default, Once, Loop, PingPong, ClampForever
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class GameObject
	{
		public Animation animation = new Animation();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			return component;
		}
	}

	public class Component
	{
		public GameObject gameObject;
	}

	public class MonoBehaviour : Component
	{
	}

	public class AnimationClip
	{
	}

	public class AnimationState
	{
		public string name;
		public int layer;
		public WrapMode wrapMode;
		public float weight;
		public bool enabled;
	}

	public class Animation
	{
		private List<AnimationState> _states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return _states.Find(state => state.name == name); }
		}

		/// <summary>
		/// The clip argument is ignored; only a named state is added.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			_states.Add(new AnimationState { name = newName });
		}

		/// <summary>
		/// Unity's Play returns false for an unknown name; this one returns nothing and throws on
		/// it.
		/// </summary>
		public void Play(string name)
		{
			AnimationState played = this[name];
			foreach (AnimationState state in _states)
			{
				if (state.layer == played.layer)
				{
					state.enabled = false;
				}
			}
			Blend(name, 1, 0);
		}

		public void CrossFade(string name)
		{
			Play(name);
		}

		public void Blend(string name, float targetWeight, float fadeLength)
		{
			this[name].enabled = true;
			this[name].weight = targetWeight;
		}

		public void Stop()
		{
			_states.ForEach(state => state.enabled = false);
		}

		public void Stop(string name)
		{
			this[name].enabled = false;
		}

		public bool IsPlaying(string name)
		{
			return this[name] != null && this[name].enabled;
		}
	}
}
