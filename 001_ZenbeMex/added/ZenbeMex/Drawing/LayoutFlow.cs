namespace ZenbeMex.Drawing
{
    // Public enumeration the library files use; members from their uses.
    public enum LayoutFlow
    {
        BottomToTop,
        Horizontal,
        HorizontalIdeographic,
        TopToBottom,
        TopToBottomIdeographic,
        Vertical
    }
}
