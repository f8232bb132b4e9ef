// Stand-in for the outside Fluent ribbon library (no registry serves it): only the members EduPen7 calls.
namespace Fluent
{
    /// <summary>
    /// A WPF ContextMenu; everything the program uses (IsOpen, Placement, items) is inherited.
    /// </summary>
    public class ContextMenu : System.Windows.Controls.ContextMenu
    {
    }
}
