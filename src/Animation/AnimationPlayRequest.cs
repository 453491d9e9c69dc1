/*
 * Ways a request can start, stop or blend a state.
 */
namespace RAIN.Animation
{
	public enum AnimationPlayRequest
	{
		PLAY,
		STOP,
		CROSSFADE,
		FADEIN,
		FADEOUT
	}
}
