/*
 * Contract for an object that applies, stops and overrides animation requests.
 */
namespace RAIN.Animation
{
	public interface IAnimationRequestHandler
	{
		void HandleAIAnimationStateTransition(AnimationParams animparams);

		void AIRequest_StopAnimation();

		void HandleAIAnimationStateMovementOverride(AnimationParams animparams);
	}
}
