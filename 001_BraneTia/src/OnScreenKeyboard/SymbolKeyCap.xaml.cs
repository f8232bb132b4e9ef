/*
 * Defines a button used as a keyboard key cap that exposes its two captions and its modifier
 * states as dependency properties so XAML can bind to them, together with a converter that reports
 * whether any modifier is active.
 */
namespace OnScreenKeyboard
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	
	/// <summary>
	/// Interaction logic for SymbolKeyCap.xaml
	/// </summary>
	public partial class SymbolKeyCap : Button , IKeyValueProperty
	{
		/// <summary>
		/// Registered without metadata, so the caption defaults to null until set or bound.
		/// </summary>
		public static readonly DependencyProperty LTTextProperty = DependencyProperty.Register("LTText", typeof(string), typeof(SymbolKeyCap));

		public string LTText { get { return (string)this.GetValue(LTTextProperty); } set { this.SetValue(LTTextProperty, value); } }

		public static readonly DependencyProperty RBTextProperty = DependencyProperty.Register("RBText",typeof(string),typeof(SymbolKeyCap));

		public string RBText { get { return (string)this.GetValue(RBTextProperty); } set { this.SetValue(RBTextProperty, value); } }

		/// <summary>
		/// Registered without metadata, so the flag defaults to false.
		/// </summary>
		public static readonly DependencyProperty IsFunctionPressedProperty = DependencyProperty.Register("IsFunctionPressed", typeof(bool), typeof(SymbolKeyCap));

		public bool IsFunctionPressed { get { return (bool)this.GetValue(IsFunctionPressedProperty); } set { this.SetValue(IsFunctionPressedProperty, value); } }

		public static readonly DependencyProperty IsShiftKeyPressedProperty = DependencyProperty.Register("IsShiftKeyPressed", typeof(bool), typeof(SymbolKeyCap));

		public bool IsShiftKeyPressed { get { return (bool)this.GetValue(IsShiftKeyPressedProperty); } set { this.SetValue(IsShiftKeyPressedProperty, value); } }

		/// <summary>
		/// A plain auto-property rather than a dependency property, so it cannot be the target of a
		/// binding.
		/// </summary>
		public byte KeyCode
		{
			get;
			set;
		}

		public SymbolKeyCap()
		{
			this.InitializeComponent();
		}
	}

	class MultiKeyPressedConverter : System.Windows.Data.IMultiValueConverter
	{
		/// <summary>
		/// Expects exactly the bound values in the order shift, function and caps, each a bool, and
		/// returns true if any one is true. Fewer than three values throws
		/// IndexOutOfRangeException. A non-bool value, such as an unresolved binding, throws
		/// InvalidCastException.
		/// </summary>
		public object Convert(object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			bool shift = (bool)values[0];
			bool function = (bool)values[1];
			bool caps = (bool)values[2];

			if (shift || function || caps)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The converter works only with one-way bindings, since converting back throws.
		/// </summary>
		public System.Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
