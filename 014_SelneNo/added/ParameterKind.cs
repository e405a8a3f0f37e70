/// <summary>
/// Kinds of parameter a record carries.
/// </summary>
internal enum ParameterKind
{
    ACSH_PLANE_CLASS,
    ByteArray,
    Cmyk4,
    ColorProfile,
    Count,
    Double,
    EmfPlusHeader,
    Empty,
    Gradient,
    Handle,
    Header,
    Height,
    Image,
    Index,
    IntPair,
    LowerLeftFirst,
    Matrix4,
    Paeth,
    PointList
}
