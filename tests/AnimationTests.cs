/*
 * Drives an AnimationRequestHandler on an object with walk and run clips and checks the resulting
 * states. xUnit builds a new class instance per test, so each test starts with a fresh object and
 * handler, with both states stopped on layer 0.
 */
using RAIN.Animation;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AnimationTests
	{
		private GameObject _body = new GameObject();
		private AnimationRequestHandler _handler;

		public AnimationTests()
		{
			_body.animation.AddClip(new AnimationClip(), "walk");
			_body.animation.AddClip(new AnimationClip(), "run");
			_handler = _body.AddComponent<AnimationRequestHandler>();
		}

		private void Request(string state, AnimationPlayRequest request, int layer = 0)
		{
			// Every request uses Loop, and the layer defaults to 0.
			_handler.HandleAIAnimationStateTransition(new AnimationParams { animationState = state, animationPlayRequest = request, animationLayer = layer, animationWrapMode = WrapMode.Loop });
		}

		[Fact]
		public void PlayAppliesLayerAndWrapModeAndStopsTheOtherStateOnItsLayer()
		{
			Request("walk", AnimationPlayRequest.PLAY, 1);
			// Both requests use layer 1, so the run request is expected to stop walk.
			Request("run", AnimationPlayRequest.PLAY, 1);
			Assert.False(_body.animation.IsPlaying("walk"));
			Assert.True(_body.animation.IsPlaying("run"));
			Assert.Equal(1, _body.animation["run"].layer);
			Assert.Equal(WrapMode.Loop, _body.animation["run"].wrapMode);

			Request("run", AnimationPlayRequest.STOP);
			Assert.False(_body.animation.IsPlaying("run"));
		}

		[Fact]
		public void FadeInAndFadeOut()
		{
			// Fading out a state that never played must leave it stopped.
			Request("walk", AnimationPlayRequest.FADEOUT);
			Assert.False(_body.animation.IsPlaying("walk"));
			Request("walk", AnimationPlayRequest.FADEIN, 2);
			// Every weight change in the UnityEngine code here is immediate, so exact weights of 1
			// and 0 can be asserted right after each request.
			Assert.Equal(1f, _body.animation["walk"].weight);
			Assert.Equal(2, _body.animation["walk"].layer);
			Request("walk", AnimationPlayRequest.FADEOUT);
			Assert.Equal(0f, _body.animation["walk"].weight);
		}

		[Fact]
		public void MissingStateOrNullRequestStopsEveryState()
		{
			Request("walk", AnimationPlayRequest.PLAY);
			// The static form, given an unknown state or a null request, is expected to return
			// null and stop every state.
			Assert.Null(AnimationRequestHandler.AIAnimationStateTransition(_body, new AnimationParams { animationState = "fly" }));
			Assert.False(_body.animation.IsPlaying("walk"));

			Request("walk", AnimationPlayRequest.PLAY);
			Assert.Null(AnimationRequestHandler.AIAnimationStateTransition(_body, null));
			Assert.False(_body.animation.IsPlaying("walk"));
		}

		[Fact]
		public void ReturnsANewRequestWithTheSameValues()
		{
			AnimationParams request = new AnimationParams { animationState = "run", animationPlayRequest = AnimationPlayRequest.CROSSFADE, animationLayer = 3, animationWrapMode = WrapMode.PingPong, animationFadeTime = 0.5f };
			AnimationParams result = AnimationRequestHandler.AIAnimationStateTransition(_body, request);
			// NotSame checks that a new object came back; Equivalent compares its public fields
			// with the request's.
			Assert.NotSame(request, result);
			Assert.Equivalent(request, result);
		}
	}
}
