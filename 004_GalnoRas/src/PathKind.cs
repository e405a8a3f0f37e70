/// <summary>
/// Container kinds: object, array or constructor, with None as the zero default.
/// </summary>
internal enum PathKind
{
    None,
    Object,
    Array,
    Constructor
}
