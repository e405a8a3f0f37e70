/// <summary>
/// Filters count ints from an offset of an array, given a row width.
/// </summary>
internal interface IDataFilter
{
    int[] Filter(int[] data, int offset, int count, int width);
}
