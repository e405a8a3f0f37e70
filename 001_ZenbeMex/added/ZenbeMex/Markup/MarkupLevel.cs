namespace ZenbeMex.Markup
{
    // Public enumeration the library files use; members from their uses.
    public enum MarkupLevel
    {
        Block,
        Cell,
        Inline,
        Row
    }
}
