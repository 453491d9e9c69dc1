using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;

namespace RAIN.BehaviorTrees
{
	/// <summary>
	/// Condition behavior tree node.  It evaluates a conditional expression,
	/// succeeding when the Conditional expression evaluates true.<p/>
	/// Returns SUCCESS if the Conditional expression evaluates True, 
	/// otherwise returns FAILURE<br/>
	/// </summary>
	public class BTConditionNode : BTNode
	{
		/// <summary>
		/// A constant string value to represent a node type of condition.  The ToString
		/// function will use this to determine what kind of node it is.
		/// </summary>
		public const string NODETYPE = "condition";

		private Expression _conditional;

		public BTConditionNode(string nodeName) : base(nodeName){}
		
		public Expression Conditional
		{
			get { return _conditional; }
			set 
			{ 
				// Assigning null stores an empty Expression instead of null.
				_conditional = value;
				if (_conditional == null)
				{
					_conditional = new Expression();
				}
			}
		}
		
		public void SetExpression(string expression)
		{
			_conditional = ExpressionParser.Parse(expression);
		}
		
		public override ActionResult Start(Agent agent, float deltaTime)
		{
			if (debug)
			{
				UnityEngine.Debug.Log("bt start: " + actionName);
			}
			
			// Start fails without a context, and Execute repeats the check.
			if (actionContext == null) 
			{
				return ActionResult.FAILURE;
			}

			return ActionResult.SUCCESS;
		}

		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			if (actionContext == null) 
			{
				return ActionResult.FAILURE;
			}
			
			// A precondition that evaluates false fails the node before the condition is tested.
			if (precondition != null && !precondition.Evaluate(deltaTime, actionContext).GetValue<bool>()) 
			{
				return ActionResult.FAILURE;
			}
			
			// Evaluated again on every call. This node never returns RUNNING.
			if (_conditional.Evaluate(deltaTime, actionContext).GetValue<bool>()) 
			{
				return ActionResult.SUCCESS;
			} 
				
			return ActionResult.FAILURE;
		}

		public override ActionResult Stop(Agent agent, float deltaTime)
		{
			return ActionResult.SUCCESS;
		}
		
	}
}
