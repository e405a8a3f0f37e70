namespace ZenbeMex.Lists
{
    // Public enumeration the library files use; members from their uses.
    public enum ListTrailingCharacter
    {
        Nothing,
        Space,
        Tab
    }
}
