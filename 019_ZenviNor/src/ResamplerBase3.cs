/// <summary>
/// Filters int values taken from an offset with a length and a step, and returns an int array.
/// </summary>
internal interface ResamplerBase3
{
    int[] Filter(int[] values, int offset, int length, int step);
}
