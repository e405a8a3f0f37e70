namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ custom line cap kinds, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusCustomLineCapDataType
    {
        CustomLineCapDataTypeDefault = 0,
        CustomLineCapDataTypeAdjustableArrow = 1
    }
}
