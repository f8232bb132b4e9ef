/*
 * Declares a sealed PropertyValueEditor subclass whose constructor adds nothing to the base.
 */
using System.Windows;
using System.Windows.Controls;
using WpfPropertyGrid;

namespace Sample4.CustomTypeEditors.MyEditors
{
    public sealed class MyDateEditor:PropertyValueEditor
    {
        public MyDateEditor()
        {
        }

    }
}
