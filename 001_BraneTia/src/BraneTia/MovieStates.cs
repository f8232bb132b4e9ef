namespace BraneTia
{
    /// <summary>
    /// Playing state of a movie item, set through DrawingItemAdorner.MovieState.
    /// </summary>
    public enum MovieStates { STOP, PLAY, PAUSE }
}
