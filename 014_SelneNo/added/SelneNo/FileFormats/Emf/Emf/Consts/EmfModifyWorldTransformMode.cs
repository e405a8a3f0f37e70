namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// How a world transform is modified, as the EMF format gives it.
    /// </summary>
    public enum EmfModifyWorldTransformMode
    {
        MWT_IDENTITY = 1,
        MWT_LEFTMULTIPLY = 2,
        MWT_RIGHTMULTIPLY = 3,
        MWT_SET = 4
    }
}
