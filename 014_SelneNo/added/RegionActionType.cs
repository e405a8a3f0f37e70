/// <summary>
/// The operations that build or combine a clipping region.
/// </summary>
internal enum RegionActionType
{
    ComplementPath,
    ComplementRegion,
    ComplementVsOtherRegion,
    CreateFromPath,
    CreateFromRectangle,
    ExcludeOtherRegion,
    ExcludePath,
    ExcludeRegion,
    IntersectPath,
    IntersectRegion,
    IntersectVsOtherRegion,
    MakeEmpty,
    MakeInfinite,
    TransformRegion,
    UnionPath,
    UnionRegion,
    UnionVsOtherRegion,
    XorPath,
    XorRegion,
    XorVsOtherRegion
}
