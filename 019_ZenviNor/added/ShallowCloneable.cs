/// <summary>
/// Base of the objects a metafile's object table holds (records written and read by entity writers and readers).
/// </summary>
internal abstract class ShallowCloneable
{
}
