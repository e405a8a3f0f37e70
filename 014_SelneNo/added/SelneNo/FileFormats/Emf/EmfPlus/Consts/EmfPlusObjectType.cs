namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ object types, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusObjectType
    {
        ObjectTypeInvalid = 0,
        ObjectTypeBrush = 1,
        ObjectTypePen = 2,
        ObjectTypePath = 3,
        ObjectTypeRegion = 4,
        ObjectTypeImage = 5,
        ObjectTypeFont = 6,
        ObjectTypeStringFormat = 7,
        ObjectTypeImageAttributes = 8,
        ObjectTypeCustomLineCap = 9
    }
}
