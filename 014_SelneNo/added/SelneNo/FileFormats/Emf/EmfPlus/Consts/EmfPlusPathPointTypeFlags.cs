namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// Flags of an EMF+ path point type (its high four bits), as the EMF+ format gives them.
    /// </summary>
    [System.Flags]
    public enum EmfPlusPathPointTypeFlags
    {
        PathPointTypeCloseSubpath = 0x08
    }
}
