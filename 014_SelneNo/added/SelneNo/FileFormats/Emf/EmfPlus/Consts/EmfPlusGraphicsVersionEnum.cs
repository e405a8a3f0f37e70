namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ graphics versions, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusGraphicsVersionEnum
    {
        GraphicsVersion1 = 1
    }
}
