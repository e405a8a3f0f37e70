namespace ZenbeMex
{
    // Public enumeration the library files use; members from their uses.
    public enum LineSpacingRule
    {
        AtLeast,
        Exactly,
        Multiple
    }
}
