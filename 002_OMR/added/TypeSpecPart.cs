/// <summary>
/// One step of a type specification: Kind is 0 for by-ref, 1 for array (with its Rank) and 2 for
/// pointer, as TypeHelper builds and applies them.
/// </summary>
internal sealed class TypeSpecPart
{
    public int Kind;

    public int Rank;
}
