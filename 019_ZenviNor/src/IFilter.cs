/// <summary>
/// Filters an element array using a source provider and returns the resulting array.
/// </summary>
interface IFilter
{
    IMeshElement[] Filter(IMeshElement[] elements, ISourceProvider source);
}
