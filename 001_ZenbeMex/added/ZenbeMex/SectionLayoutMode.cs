namespace ZenbeMex
{
    // Public enumeration the library files use; members from their uses.
    public enum SectionLayoutMode
    {
        Default,
        Grid,
        LineGrid,
        SnapToChars
    }
}
