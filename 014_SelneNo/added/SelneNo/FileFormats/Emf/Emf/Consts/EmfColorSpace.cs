namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Color space actions of an EMF color-management record, as the EMF format gives them.
    /// </summary>
    public enum EmfColorSpace
    {
        CS_ENABLE = 1,
        CS_DISABLE = 2,
        CS_DELETE_TRANSFORM = 3
    }
}
