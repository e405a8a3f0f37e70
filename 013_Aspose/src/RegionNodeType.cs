/// <summary>
/// Region node types: combining operations are numbered 1 to 5, and the leaf kinds Rect, Path,
/// Empty and Infinite take 0x10000000 through 0x10000003.
/// </summary>
internal enum RegionNodeType : uint
{
    RegionNodeDataTypeAnd = 1,
    RegionNodeDataTypeOr = 2,
    RegionNodeDataTypeXor = 3,
    RegionNodeDataTypeExclude = 4,
    RegionNodeDataTypeComplement = 5,
    RegionNodeDataTypeRect = 268435456,
    RegionNodeDataTypePath = 268435457,
    RegionNodeDataTypeEmpty = 268435458,
    RegionNodeDataTypeInfinite = 268435459,
}
