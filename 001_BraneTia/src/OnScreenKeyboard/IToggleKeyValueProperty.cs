namespace OnScreenKeyboard
{
	/// <summary>
	/// A toggle key cap with a virtual-key code; it is sent when the checked state changes, not on
	/// mouse down and up.
	/// </summary>
	public interface IToggleKeyValueProperty
	{
		byte KeyCode { get; }
	}
}
