/// <summary>
/// And through Complement take values 1 to 5, while Rect, Path, Empty and Infinite take 0x10000000
/// to 0x10000003.
/// </summary>
enum RegionNodeKind: uint
{
    RegionNodeDataTypeAnd = 1,
    RegionNodeDataTypeOr,
    RegionNodeDataTypeXor,
    RegionNodeDataTypeExclude,
    RegionNodeDataTypeComplement,
    RegionNodeDataTypeRect = 268435456,
    RegionNodeDataTypePath,
    RegionNodeDataTypeEmpty,
    RegionNodeDataTypeInfinite
}
