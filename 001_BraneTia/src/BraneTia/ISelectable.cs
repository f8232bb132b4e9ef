namespace BraneTia
{
    /// <summary>
    /// An element of a board that can be selected; the canvases deselect their children through
    /// it before a snapshot, a save or a new selection.
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
