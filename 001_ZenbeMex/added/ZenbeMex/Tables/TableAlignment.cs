namespace ZenbeMex.Tables
{
    // Public enumeration the library files use; members from their uses.
    public enum TableAlignment
    {
        Center,
        Left,
        Right
    }
}
