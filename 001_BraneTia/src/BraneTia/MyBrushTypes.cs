namespace BraneTia
{
    /// <summary>
    /// Pen kinds of the board. CustomStroke keeps the value as Int32 in the stroke's property data,
    /// so saved ink depends on these numbers: add new kinds at the end only.
    /// </summary>
    public enum MyBrushTypes : int
    {
        None,
        PenBrush,
        CustomPathBrush,
        AirBrush,
        CalligraphyBrush,
        CrayonBrush,
        DottedLineBrush,
        DashedLineBrush,
        PressureBrush,
        OilBrush,
        ShapeBrush,
        TextBrush,
        GestureBrush,
        AnimationBrush
    }
}
