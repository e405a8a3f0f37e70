namespace ZenbeMex
{
    // Public enumeration the library files use; members from their uses.
    public enum BorderType
    {
        None,
        Bottom,
        DiagonalDown,
        DiagonalUp,
        Horizontal,
        Left,
        Right,
        Top,
        Vertical
    }
}
