/// <summary>
/// For each cell of a kernelSize-square window centred on (x, y), stores the flat index
/// x+dx+(y+dy)*width in srcIndexMask when indices contains it, else -1, and reports whether every
/// cell was found. Example: kernelSize 3, width 10 and (5,5) give cells 44 to 66.
/// </summary>
internal static class KernelHelper
{
    internal static void FillKernelIndices(
        int[] srcIndexMask,
        int x,
        int y,
        int kernelSize,
        int width,
        UniqueSet<int> indices,
        out bool isSquareKernel)
    {
        int halfSize = (kernelSize - 1) / 2;
        int kernelSquare = kernelSize * kernelSize;
        isSquareKernel = true;
        for (int index = kernelSquare - 1;index >= 0;--index)
        {
            int xx = (index % kernelSize) - halfSize;
            int yy = (index / kernelSize) - halfSize;
            int mask = ((x + xx) + ((y + yy) * width));
            if (indices.Contains(mask))
                srcIndexMask[index] = mask;
            else
            {
                srcIndexMask[index] = -1;
                isSquareKernel = false;
            }
        }
    }
}
