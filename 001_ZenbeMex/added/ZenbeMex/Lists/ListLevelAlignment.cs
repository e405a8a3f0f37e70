namespace ZenbeMex.Lists
{
    // Public enumeration the library files use; members from their uses.
    public enum ListLevelAlignment
    {
        Center,
        Left,
        Right
    }
}
