namespace Aspose.PSD
{
    /// <summary>
    /// The kind of a recorded region operation, which tells how its operand is read.
    /// </summary>
    internal enum RegionActionKind
    {
        MakeEmpty,
        MakeInfinite,
        CreateFromRectangle,
        CreateFromPath,
        Union,
        UnionPath,
        UnionVsOther,
        Intersect,
        IntersectPath,
        IntersectVsOther,
        Exclude,
        ExcludePath,
        ExcludeOther,
        Complement,
        ComplementPath,
        ComplementVsOther,
        Xor,
        XorPath,
        XorVsOther,
        Transform,
    }
}
