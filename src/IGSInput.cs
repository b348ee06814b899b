/// <summary>
/// Five rider controls, each reported as a bool saying whether it is pressed.
/// </summary>
public interface IGSInput
{
	bool IsThrottlePressed();
	
	bool IsBrakePressed();
	
	bool IsJumpPressed();
	
	bool IsTiltLeftPressed();
	
	bool IsTiltRightPressed();
}
