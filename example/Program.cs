/*
 * Uses one ActionContext throughout: the iterator and its condition child read laps and energy
 * from it, and the loop rewrites energy before each run. Last, a fixed series of requests goes to
 * an animation handler on an object with two clips.
 */
using System;
using System.Linq;
using RAIN.Action;
using RAIN.Animation;
using RAIN.BehaviorTrees;
using RAIN.Core;
using UnityEngine;

// The caller's and the engine's part: builds a context, a small tree and an animated object,
// and prints what the library returns.
ActionContext context = new ActionContext();
context.SetContextItem("laps", 3);
context.SetContextItem("energy", "10");
context.SetContextItem("target", "door");
// As the tests use it, the first name depends on the second, so setting energy clears target.
context.AddDependency("target", "energy");
// energy holds the text "10", and the int read is expected to convert it to 10.
Console.WriteLine("energy as int: " + context.GetContextItem<int>("energy") + ", target: " + context.GetContextItem<string>("target"));
// Because of the dependency, target is expected to be cleared here, so the next line prints false.
context.SetContextItem("energy", 10);
Console.WriteLine("after energy changes, target exists: " + context.ContextItemExists("target"));

BTIteratorNode iterator = new BTIteratorNode("run laps");
iterator.actionContext = context;
iterator.SetCountInitializer("laps");
BTConditionNode condition = new BTConditionNode("has energy");
condition.actionContext = context;
condition.SetExpression("energy > 0");
iterator.AddChild(condition);

Agent agent = new Agent();
foreach (int energy in new[] { 10, 0 })
{
	context.SetContextItem("energy", energy);
	Console.WriteLine("energy = " + energy + ", start: " + iterator.Start(agent, 0.1f));
	ActionResult result;
	do
	{
		// With energy 10 the condition succeeds on each of the 3 laps, so the iterator gives
		// RUNNING, RUNNING, then SUCCESS, as in the tests; with 0 it fails on the first Execute.
		result = iterator.Execute(agent, 0.1f);
		Console.WriteLine("  execute: " + result);
	}
	while (result == ActionResult.RUNNING);
}

GameObject body = new GameObject();
body.animation.AddClip(new AnimationClip(), "walk");
body.animation.AddClip(new AnimationClip(), "run");
AnimationRequestHandler handler = body.AddComponent<AnimationRequestHandler>();
foreach (var (state, request) in new[] { ("walk", AnimationPlayRequest.PLAY), ("run", AnimationPlayRequest.CROSSFADE), ("run", AnimationPlayRequest.FADEOUT), ("run", AnimationPlayRequest.STOP), ("walk", AnimationPlayRequest.PLAY) })
{
	handler.HandleAIAnimationStateTransition(new AnimationParams { animationState = state, animationPlayRequest = request, animationWrapMode = WrapMode.Loop });
	Console.WriteLine(request + " " + state + ": playing " + string.Join(", ", new[] { "walk", "run" }.Where(name => body.animation.IsPlaying(name)).Select(name => name + " (weight " + body.animation[name].weight + ")")));
}
// fly has no clip, so the tests expect null back and every state stopped, which makes walk read
// false.
AnimationParams missing = AnimationRequestHandler.AIAnimationStateTransition(body, new AnimationParams { animationState = "fly" });
Console.WriteLine("PLAY fly: returned " + (missing == null ? "null" : "a request") + ", walk playing: " + body.animation.IsPlaying("walk"));
