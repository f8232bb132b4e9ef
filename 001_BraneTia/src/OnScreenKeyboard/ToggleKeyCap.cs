namespace OnScreenKeyboard
{
	using System.Windows.Controls.Primitives;

	/// <summary>
	/// A modifier or Caps Lock key cap. A click toggles it, and BaseWindow's Checked/Unchecked
	/// handlers send its KeyCode. It is not an IKeyValueProperty, so KeyCapDown/KeyCapUp pass it by.
	/// </summary>
	public class ToggleKeyCap : ToggleButton, IToggleKeyValueProperty
	{
		public byte KeyCode
		{
			get;
			set;
		}
	}
}
