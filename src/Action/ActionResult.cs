/*
 * Result of a node's Start, Execute or Stop call.
 */
namespace RAIN.Action
{
	public enum ActionResult
	{
		SUCCESS,
		FAILURE,
		RUNNING
	}
}
