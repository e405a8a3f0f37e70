namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ region node types, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusRegionNodeDataType
    {
        RegionNodeDataTypeAnd = 0x00000001,
        RegionNodeDataTypeOr = 0x00000002,
        RegionNodeDataTypeXor = 0x00000003,
        RegionNodeDataTypeExclude = 0x00000004,
        RegionNodeDataTypeComplement = 0x00000005,
        RegionNodeDataTypeRect = 0x10000000,
        RegionNodeDataTypePath = 0x10000001,
        RegionNodeDataTypeEmpty = 0x10000002,
        RegionNodeDataTypeInfinite = 0x10000003
    }
}
