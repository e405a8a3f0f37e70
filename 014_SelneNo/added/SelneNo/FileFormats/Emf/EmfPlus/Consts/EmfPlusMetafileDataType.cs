namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// Kinds of metafile an EMF+ image holds, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusMetafileDataType
    {
        MetafileDataTypeWmf = 1,
        MetafileDataTypeWmfPlaceable = 2,
        MetafileDataTypeEmf = 3,
        MetafileDataTypeEmfPlusOnly = 4,
        MetafileDataTypeEmfPlusDual = 5
    }
}
