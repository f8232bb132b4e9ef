// Stand-in for the outside Fluent ribbon library (no registry serves it): only the members EduPen7 calls.
namespace Fluent
{
    /// <summary>
    /// A WPF MenuItem; everything the program uses (Header, Icon, Click, sub-items) is inherited.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }
}
