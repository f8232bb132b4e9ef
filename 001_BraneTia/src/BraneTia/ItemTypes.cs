namespace BraneTia
{
    /// <summary>
    /// Kind of item a DrawingItemAdorner frames; it decides which of the frame's controls work.
    /// </summary>
    public enum ItemTypes { MOVIE, IMAGE, SHAPE, XPS, TEXT, MISC, STROKE }
}
