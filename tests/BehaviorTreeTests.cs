/*
 * Exercises condition and iterator nodes with TickNode, a scripted child whose queue of results
 * fixes what each Execute returns. That lets the tests see when children are started, resumed or
 * skipped. The helper builds each iterator, adds its children and calls Start, so the tests only
 * drive Execute.
 */
using System.Collections.Generic;
using RAIN.Action;
using RAIN.BehaviorTrees;
using RAIN.Core;
using RAIN.Representation;
using Xunit;

namespace Tests
{
	public class BehaviorTreeTests
	{
		/// <summary>
		/// A game's action node: returns the given results in turn and counts its starts.
		/// </summary>
		private class TickNode : BTNode
		{
			/// <summary>
			/// Counts Start calls, which shows whether a child was restarted or resumed.
			/// </summary>
			public int starts;
			private Queue<ActionResult> _results;

			public TickNode(params ActionResult[] results) : base("tick")
			{
				_results = new Queue<ActionResult>(results);
			}

			public override ActionResult Start(Agent agent, float deltaTime)
			{
				starts++;
				return ActionResult.SUCCESS;
			}

			public override ActionResult Execute(Agent agent, float deltaTime)
			{
				// Dequeue throws on an empty queue, so a child executed more often than its listed
				// results fails the test.
				return _results.Dequeue();
			}

			public override ActionResult Stop(Agent agent, float deltaTime)
			{
				return ActionResult.SUCCESS;
			}
		}

		/// <summary>
		/// Static, so every test shares it; only the laps test stores an item, and the others pass
		/// literal counts.
		/// </summary>
		private static ActionContext _context = new ActionContext();

		private static BTIteratorNode Iterator(string count, params BTNode[] children)
		{
			BTIteratorNode iterator = new BTIteratorNode("iterator");
			iterator.actionContext = _context;
			iterator.SetCountInitializer(count);
			foreach (BTNode child in children)
			{
				iterator.AddChild(child);
			}
			iterator.Start(null, 0);
			return iterator;
		}

		[Fact]
		public void ConditionFollowsItsExpressionAndPrecondition()
		{
			ActionContext context = new ActionContext();
			context.SetContextItem("energy", 10);
			BTConditionNode condition = new BTConditionNode("condition");
			condition.SetExpression("energy > 0");
			// No actionContext is set yet, so both calls are expected to fail.
			Assert.Equal(ActionResult.FAILURE, condition.Start(null, 0));
			Assert.Equal(ActionResult.FAILURE, condition.Execute(null, 0));

			condition.actionContext = context;
			Assert.Equal(ActionResult.SUCCESS, condition.Execute(null, 0));
			context.SetContextItem("energy", 0);
			Assert.Equal(ActionResult.FAILURE, condition.Execute(null, 0));

			condition.SetExpression("true");
			// The precondition reads energy 0, so Execute fails even though the expression is
			// true.
			condition.precondition = ExpressionParser.Parse("energy > 0");
			Assert.Equal(ActionResult.FAILURE, condition.Execute(null, 0));
		}

		[Fact]
		public void IteratorRunsItsCountFromTheContext()
		{
			// laps is stored as text; with one pass per Execute, the results are RUNNING, RUNNING,
			// then SUCCESS on the third lap.
			_context.SetContextItem("laps", "3");
			BTIteratorNode iterator = Iterator("laps", new TickNode(ActionResult.SUCCESS, ActionResult.SUCCESS, ActionResult.SUCCESS));
			Assert.Equal(ActionResult.RUNNING, iterator.Execute(null, 0));
			Assert.Equal(ActionResult.RUNNING, iterator.Execute(null, 0));
			Assert.Equal(ActionResult.SUCCESS, iterator.Execute(null, 0));
		}

		[Fact]
		public void FailingChildFailsAndTheNextExecuteBeginsANewPass()
		{
			TickNode first = new TickNode(ActionResult.SUCCESS, ActionResult.SUCCESS);
			BTIteratorNode iterator = Iterator("2", first, new TickNode(ActionResult.FAILURE, ActionResult.SUCCESS));
			// The second child fails on the first pass, and the next Execute begins a new pass at
			// the first child, which is why first is started twice.
			Assert.Equal(ActionResult.FAILURE, iterator.Execute(null, 0));
			Assert.Equal(ActionResult.RUNNING, iterator.Execute(null, 0));
			Assert.Equal(2, first.starts);
		}

		[Fact]
		public void RunningChildIsResumedAndReportedThroughANestedIterator()
		{
			TickNode tick = new TickNode(ActionResult.RUNNING, ActionResult.SUCCESS);
			BTIteratorNode outer = Iterator("1", Iterator("1", tick));
			Assert.Equal(ActionResult.RUNNING, outer.Execute(null, 0));
			List<BTNode> active = new List<BTNode>();
			outer.GetActiveNodes(active);
			// Only the running leaf is reported, not the two iterators above it.
			Assert.Equal(new BTNode[] { tick }, active);

			Assert.Equal(ActionResult.SUCCESS, outer.Execute(null, 0));
			// The second Execute resumes tick rather than restarting it.
			Assert.Equal(1, tick.starts);
		}

		[Fact]
		public void ZeroCountAndStopSucceedWithoutRunningAChild()
		{
			TickNode tick = new TickNode(ActionResult.RUNNING, ActionResult.RUNNING);
			Assert.Equal(ActionResult.SUCCESS, Iterator("0", tick).Execute(null, 0));
			Assert.Equal(0, tick.starts);

			BTIteratorNode iterator = Iterator("2", tick);
			Assert.Equal(ActionResult.RUNNING, iterator.Execute(null, 0));
			iterator.Stop(null, 0);
			// After Stop, Execute succeeds without touching tick; Start then resets the iterator
			// and tick is started again, for 2 starts in all.
			Assert.Equal(ActionResult.SUCCESS, iterator.Execute(null, 0));
			iterator.Start(null, 0);
			Assert.Equal(ActionResult.RUNNING, iterator.Execute(null, 0));
			Assert.Equal(2, tick.starts);
		}
	}
}
