namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ image data types, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusImageDataType
    {
        ImageDataTypeUnknown = 0,
        ImageDataTypeBitmap = 1,
        ImageDataTypeMetafile = 2
    }
}
