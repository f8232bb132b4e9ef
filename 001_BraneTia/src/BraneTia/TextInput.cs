using System.Windows;
using System.Windows.Controls;

namespace BraneTia
{
    /// <summary>
    /// The text box of a text item's adorner (its template part "textInput"). BeginEditText shows
    /// it over TargetTextblock holding that text; what is typed goes straight to the text block;
    /// EndEdit hides it again.
    /// </summary>
    public class TextInput : TextBox
    {
        public TextInput()
        {
            Visibility = Visibility.Collapsed;
            AcceptsReturn = true;
            TextWrapping = TextWrapping.Wrap;
        }

        public TextBlock TargetTextblock { get; set; }

        public void BeginEditText()
        {
            Text = TargetTextblock.Text;
            FontSize = TargetTextblock.FontSize;
            Visibility = Visibility.Visible;
            Focus();
            CaretIndex = Text.Length;
        }

        public void EndEdit()
        {
            Visibility = Visibility.Collapsed;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (Visibility == Visibility.Visible && TargetTextblock != null)
                TargetTextblock.Text = Text;
        }
    }
}
