/// <summary>
/// Distinguishes no collection, a plain object, a sequence and a key-value dictionary.
/// </summary>
internal enum CollectionKind
{
    None = 0,
    Object = 1,
    Enumerable = 2,
    Dictionary = 3,
}
