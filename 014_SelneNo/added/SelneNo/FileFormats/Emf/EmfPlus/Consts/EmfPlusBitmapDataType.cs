namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// How EMF+ bitmap data is stored, as the EMF+ format numbers it.
    /// </summary>
    public enum EmfPlusBitmapDataType
    {
        BitmapDataTypePixel = 0,
        BitmapDataTypeCompressed = 1
    }
}
