using System.Collections.Generic;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;

namespace RAIN.BehaviorTrees
{
	/// <summary>
	/// Base of every behavior tree node.  A game's own action nodes subclass it.
	/// </summary>
	public abstract class BTNode
	{
		public string actionName;
		public bool debug;
		public ActionContext actionContext;

		/// <summary>
		/// When set and evaluating false, Execute fails.
		/// </summary>
		public Expression precondition;

		protected List<BTNode> _children = new List<BTNode>();

		public BTNode(string nodeName)
		{
			actionName = nodeName;
		}

		public virtual bool IsContainer
		{
			get { return false; }
		}

		/// <summary>
		/// Adds the nodes in progress to nodeList.  A leaf has nothing to add.
		/// </summary>
		public virtual void GetActiveNodes(List<BTNode> nodeList)
		{
		}

		public void AddChild(BTNode child)
		{
			_children.Add(child);
		}

		public abstract ActionResult Start(Agent agent, float deltaTime);

		public abstract ActionResult Execute(Agent agent, float deltaTime);

		public abstract ActionResult Stop(Agent agent, float deltaTime);
	}
}
