/*
 * An empty component type built on MonoBehaviour.
 */
namespace RAIN.Core
{
	public class RAINComponent : UnityEngine.MonoBehaviour
	{
	}
}
