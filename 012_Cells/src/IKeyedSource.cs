/// <summary>
/// List of int keys with count, indexed access, an enumerator, an array copy and a read-only test.
/// </summary>
internal interface IKeyedSource
{
    int Count();
    int KeyAt(int index);
    IProgressTracker GetEnumerator();
    int[] ToArray();
    bool IsReadOnly();
}
