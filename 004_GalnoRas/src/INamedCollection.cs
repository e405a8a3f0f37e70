/// <summary>
/// Read-only indexed collection of INamed2 items with a count.
/// </summary>
internal interface INamedCollection
{
    INamed2 this[int index] { get; }

    int Count { get; }
}
