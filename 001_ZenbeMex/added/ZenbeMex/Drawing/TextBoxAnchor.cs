namespace ZenbeMex.Drawing
{
    // Public enumeration the library files use; members from their uses.
    public enum TextBoxAnchor
    {
        Bottom,
        BottomBaseline,
        BottomCentered,
        BottomCenteredBaseline,
        Middle,
        MiddleCentered,
        Top,
        TopBaseline,
        TopCentered,
        TopCenteredBaseline
    }
}
