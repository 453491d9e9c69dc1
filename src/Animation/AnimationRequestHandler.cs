/*
 * Carries out an AnimationParams request on the object's legacy Animation component by playing,
 * stopping, crossfading, fading in or fading out a named state. The instance handler and the
 * movement override both route to the static transition method, which returns null when the
 * request or its state is missing.
 */
using UnityEngine;
using RAIN.Core;

namespace RAIN.Animation
{
	[System.Serializable]
	[AddComponentMenu("RAIN/Animation/AnimationRequestHandler")]
	public class AnimationRequestHandler : RAINComponent, IAnimationRequestHandler
	{
		public virtual void HandleAIAnimationStateTransition(AnimationParams animparams)
		{
			AIAnimationStateTransition(gameObject, animparams);
		}
		public static AnimationParams AIAnimationStateTransition(GameObject gameObject, AnimationParams animparams)
		{
			// A null request, a null state name, or a name the Animation component doesn't know
			// stops every animation on the object instead.
			if (animparams == null || animparams.animationState == null || gameObject.animation[animparams.animationState] == null)
			{
				gameObject.animation.Stop();
				return null;
			}

			if (animparams.animationPlayRequest == AnimationPlayRequest.PLAY)
			{
				gameObject.animation[animparams.animationState].layer = animparams.animationLayer;
				gameObject.animation[animparams.animationState].wrapMode = animparams.animationWrapMode;
				gameObject.animation.Play(animparams.animationState);
			}
			else if (animparams.animationPlayRequest == AnimationPlayRequest.STOP)
			{
				gameObject.animation.Stop(animparams.animationState);
			}
			else if (animparams.animationPlayRequest == AnimationPlayRequest.CROSSFADE)
			{
				gameObject.animation[animparams.animationState].layer = animparams.animationLayer;
				gameObject.animation[animparams.animationState].wrapMode = animparams.animationWrapMode;
				gameObject.animation.CrossFade(animparams.animationState);
			}
			else if (animparams.animationPlayRequest == AnimationPlayRequest.FADEIN)
			{
				gameObject.animation[animparams.animationState].layer = animparams.animationLayer;
				gameObject.animation[animparams.animationState].wrapMode = animparams.animationWrapMode;
				if (!gameObject.animation.IsPlaying(animparams.animationState))
				{
					// A state that isn't already playing starts at zero weight, so Blend ramps it
					// from 0 to 1 over animationFadeTime (0.5 reaches full weight after half a
					// second) rather than jumping in.
					gameObject.animation[animparams.animationState].weight = 0;
				}
				gameObject.animation.Blend(animparams.animationState, 1.0f, animparams.animationFadeTime);
			}
			else if (animparams.animationPlayRequest == AnimationPlayRequest.FADEOUT)
			{
				// Fading out only affects a state that is playing.
				if (gameObject.animation.IsPlaying(animparams.animationState))
				{
					gameObject.animation.Blend(animparams.animationState, 0, animparams.animationFadeTime);
				}
			}

			// A new AnimationParams built from the request is returned even when the request type
			// matched no branch.
			return new AnimationParams(animparams);
		}

		public virtual void AIRequest_StopAnimation()
		{
			gameObject.animation.Stop();
		}

		/// <summary>
		/// Goes through the virtual method, so a subclass override of the transition handler also
		/// applies to movement overrides.
		/// </summary>
		public void HandleAIAnimationStateMovementOverride(AnimationParams animparams)
		{
			HandleAIAnimationStateTransition(animparams);
		}
	}
}
