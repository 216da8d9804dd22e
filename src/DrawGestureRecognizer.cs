/// <summary>
/// Follows one finger's stroke: beganEvent when it touches down, endedEvent when it lifts.
/// </summary>
public class DrawGestureRecognizer : TKAbstractGestureRecognizer
{
	public event System.Action<TKTouch> beganEvent;
	public event System.Action<TKTouch> endedEvent;

	TKTouch currentTouch;

	public override void touchesBegan(TKTouch _touch)
	{
		if (currentTouch != null)
		{
			return;
		}
		currentTouch = _touch;
		if (beganEvent != null)
		{
			beganEvent(_touch);
		}
	}

	public override void touchesEnded(TKTouch _touch)
	{
		if (_touch != currentTouch)
		{
			return;
		}
		currentTouch = null;
		if (endedEvent != null)
		{
			endedEvent(_touch);
		}
	}

	/// <summary>
	/// Drops the current stroke, so no endedEvent follows for it.
	/// </summary>
	public void Chancel()
	{
		currentTouch = null;
	}
}
