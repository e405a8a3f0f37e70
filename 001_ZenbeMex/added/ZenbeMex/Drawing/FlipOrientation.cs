namespace ZenbeMex.Drawing
{
    // Public enumeration the library files use; members from their uses.
    public enum FlipOrientation
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = Horizontal | Vertical
    }
}
