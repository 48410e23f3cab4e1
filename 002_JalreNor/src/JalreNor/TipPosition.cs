namespace JalreNor
{
    /// <summary>
    /// Where a tooltip sits against its trigger: at a corner or edge middle of the trigger, or (Mouse...)
    /// at the mouse. The tooltip grows away from that point, e.g. TopRightCorner grows up and right.
    /// </summary>
    public enum TipPosition
    {
        TopRightCorner,
        BottomRightCorner,
        TopLeftCorner,
        BottomLeftCorner,
        TopMiddle,
        BottomMiddle,
        LeftMiddle,
        RightMiddle,
        MouseTopRightCorner,
        MouseBottomRightCorner,
        MouseTopLeftCorner,
        MouseBottomLeftCorner,
        MouseTopMiddle,
        MouseBottomMiddle,
        MouseLeftMiddle,
        MouseRightMiddle
    }
}
