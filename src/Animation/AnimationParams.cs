/*
 * Carries one animation request: the state, the kind of play, the layer, the wrap mode and the
 * fade time. The copy constructor copies each of the five fields into a new object.
 */
using UnityEngine;

namespace RAIN.Animation
{
	/// <summary>
	/// A request to change the state of an animation.
	/// </summary>
	public class AnimationParams
	{
		public string animationState;
		public AnimationPlayRequest animationPlayRequest;
		public int animationLayer;
		public WrapMode animationWrapMode;
		public float animationFadeTime;

		public AnimationParams()
		{
		}

		public AnimationParams(AnimationParams other)
		{
			animationState = other.animationState;
			animationPlayRequest = other.animationPlayRequest;
			animationLayer = other.animationLayer;
			animationWrapMode = other.animationWrapMode;
			animationFadeTime = other.animationFadeTime;
		}
	}
}
