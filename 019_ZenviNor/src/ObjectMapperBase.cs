/// <summary>
/// Exposes first and last values, an index lookup by kind, and resolvers for stroke styles, scalars
/// and fonts.
/// </summary>
internal interface ObjectMapperBase
{
    int GetFirst();
    int GetLast();
    int IndexOf(FlagKind3 kind);
    ShallowCopyable Resolve(StrokeStyle3 style);
    ShallowCopyable Resolve(ScalarBase scalar);
    ShallowCopyable Resolve(FontSpec font);
}
