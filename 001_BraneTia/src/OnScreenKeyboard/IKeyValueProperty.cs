namespace OnScreenKeyboard
{
	/// <summary>
	/// A key cap with a virtual-key code; BaseWindow's KeyCapDown/KeyCapUp send it on mouse down and up.
	/// </summary>
	public interface IKeyValueProperty
	{
		byte KeyCode { get; }
	}
}
