/// <summary>
/// Returns the IIndexedEntry at an int index.
/// </summary>
internal interface IIndexedSource
{
    IIndexedEntry GetAt(int index);
}
