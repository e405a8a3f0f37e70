/*
 * Serializable region operation kinds whose implicit values run from 0 to 19 in declaration order,
 * so inserting or reordering members changes the stored numbers.
 */
using System;

[Serializable]
internal enum RegionOperation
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
