/// <summary>
/// Fills neighborOffsets with the flat indices of a size-by-size window centred on (x, y), computed
/// as (y+dy)*width + x+dx for dy and dx from -half to +half. Indices missing from set become -1 and
/// clear fullSize. Example: size 3, width 10 and (5,5) put 44 in slot 0.
/// </summary>
internal static class NeighborhoodHelper
{
    internal static void FillNeighborIndices(int[] neighborOffsets, int x, int y, int size, int width, KeySet2<int> set, out bool fullSize)
    {
        int num1 = (size - 1) / 2;
        int num2 = size * size;
        fullSize = true;
        for (int index = num2 - 1; index >= 0; --index)
        {
            int num3 = index % size - num1;
            int num4 = index / size - num1;
            int num5 = (y + num4) * width + x + num3;
            if (set.Contains(num5))
                neighborOffsets[index] = num5;
            else
            {
                neighborOffsets[index] = -1;
                fullSize = false;
            }
        }
    }
}
