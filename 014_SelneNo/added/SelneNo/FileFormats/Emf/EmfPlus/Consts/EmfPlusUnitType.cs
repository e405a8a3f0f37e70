namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ units of measure, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusUnitType
    {
        UnitTypeWorld = 0,
        UnitTypeDisplay = 1,
        UnitTypePixel = 2,
        UnitTypePoint = 3,
        UnitTypeInch = 4,
        UnitTypeDocument = 5,
        UnitTypeMillimeter = 6
    }
}
