/// <summary>
/// What a tag attribute marks its type with.
/// </summary>
internal enum FlagKind
{
    Included,
}
