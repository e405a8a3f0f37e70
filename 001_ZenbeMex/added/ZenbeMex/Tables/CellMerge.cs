namespace ZenbeMex.Tables
{
    // Public enumeration the library files use; members from their uses.
    public enum CellMerge
    {
        None,
        First,
        Previous
    }
}
