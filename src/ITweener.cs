/// <summary>
/// Common control of the tweens: play toward the begin or end state, jump there at once, rewind,
/// and a delegate called when a play finishes.
/// </summary>
public interface ITweener
{
	void SetBeginState(float delay = 0f, TweenCallback onFinished = null);

	void SetEndState(float delay = 0f, TweenCallback onFinished = null);

	void SetBeginStateImmediately();

	void SetEndStateImmediately();

	void ResetTween();

	void SetOnFinishedDelegate(TweenCallback onFinished);
}
