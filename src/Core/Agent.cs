namespace RAIN.Core
{
	/// <summary>
	/// The agent that runs a behavior tree; nodes hand it on to their children.
	/// </summary>
	public class Agent
	{
	}
}
