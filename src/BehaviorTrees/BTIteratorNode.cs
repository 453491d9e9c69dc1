using System.Collections.Generic;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;

namespace RAIN.BehaviorTrees
{
	/// <summary>
	/// Node that performs multiple iterations of any children.  It will iterate
	/// its children countInitializer times.  Any child node failing will cause the 
	/// iterator to fail.<p/>
	/// Returns FAILURE if any child fails<br/>
	/// Returns RUNNING while processing countInitializer iterations of its children<br/>
	/// Returns SUCCESS if all children complete countInitializer times<br/>
	/// </summary>
	public class BTIteratorNode : BTNode
	{
		/// <summary>
		/// A constant string value to represent a node type of iterator.  The ToString
		/// function will use this to determine what kind of node it is.
		/// </summary>
		public const string NODETYPE = "iterator";
		
		public Expression countInitializer;
		
		private int _currentRepeat;
		
		/// <summary>
		/// -1 means no child of the current pass has been started.
		/// </summary>
		private int _currentChild = -1; // index of _children which is currently running
		
		public BTIteratorNode(string nodeName) : base(nodeName){}
		
		public override void GetActiveNodes(List<BTNode> nodeList)
		{
			// Only the child in progress is reported. A container child reports its own active
			// nodes instead of itself.
			if (_currentChild >= 0 && _currentChild < _children.Count)
			{
				if (_children[_currentChild].IsContainer)
				{
					_children[_currentChild].GetActiveNodes(nodeList);
				}
				else
				{
					nodeList.Add(_children[_currentChild]);
				}
			}
		}
		
		public override bool IsContainer
		{
			get{return true;}
		}
		
		/// <summary>
		/// Sets the expression that is evaluated to see how many repeat loops to do.
		/// </summary>
		public void SetCountInitializer(string expression)
		{
			countInitializer = ExpressionParser.Parse(expression);
		}
		
		public override ActionResult Start(Agent agent, float deltaTime)
		{
			if (debug)
			{
				UnityEngine.Debug.Log("bt start: " + actionName);
			}
			
			if (countInitializer == null || actionContext == null)
			{
				return ActionResult.FAILURE;
			}

			_currentChild = -1;
			// The count is evaluated once per Start, so later changes to the context do not alter
			// it.
			_currentRepeat = countInitializer.Evaluate(deltaTime, actionContext).GetValue<int>();

			return ActionResult.SUCCESS;
		}
		
		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			if (precondition != null && !precondition.Evaluate(deltaTime, actionContext).GetValue<bool>()) 
			{
				return ActionResult.FAILURE;
			}

			if (_children.Count == 0)
			{
				return ActionResult.SUCCESS;
			}
			
			// A zero or negative count succeeds without running any child.
			if (_currentRepeat <= 0)
			{
				return ActionResult.SUCCESS;
			}
			
			ActionResult result = ActionResult.FAILURE;
			
			// Resumes at the child that returned RUNNING on the previous call. When the position
			// is -1, the loop forces i to 0.
			for (int i = _currentChild; i < _children.Count ; ++i)
			{
				if (_currentChild < 0)
				{
					i = 0;
				}
				
				// start each child that has not been started yet
				if (i > _currentChild)
				{
					// A resumed child, where i equals _currentChild, is not started again; only
					// children later in the pass are.
					_children[i].Start(agent, deltaTime);
				}
				
				_currentChild = i;
				
				result = _children[i].Execute(agent, deltaTime);
				
				// Only finished children are stopped, so a RUNNING child keeps its state for the
				// next call.
				if (result != ActionResult.RUNNING)
				{
					_children[i].Stop(agent, deltaTime);
				}
				
				if (result != ActionResult.SUCCESS)
				{
					break;
				}
			}
			
			// A full pass of successes uses up one repeat. With a count of 3, the first two passes
			// return RUNNING and the third returns SUCCESS, one pass per call.
			if (result == ActionResult.SUCCESS)
			{
				_currentRepeat--;
				
				if (_currentRepeat <= 0)
				{
					return ActionResult.SUCCESS;
				}
				
				// The next call begins a new pass that starts each child again from the first.
				_currentChild = -1;
				return ActionResult.RUNNING;
			}
			
			// After a failure the position resets, so the next Execute begins a new pass; on
			// RUNNING it is kept.
			if (result != ActionResult.RUNNING)
			{
				_currentChild = -1;
			}
			
			return result;
		}

		public override ActionResult Stop(Agent agent, float deltaTime)
		{
			// Stops the child in progress. Zeroing the repeat count makes Execute succeed until
			// Start runs again.
			if (_currentChild >= 0 && _currentChild < _children.Count)
			{
				_children[_currentChild].Stop(agent, deltaTime);
			}
			
			_currentChild = -1;
			_currentRepeat = 0;
			return ActionResult.SUCCESS;
		}
	}
}
