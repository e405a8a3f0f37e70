/*
 * Copies a block of int pixels into a larger destination whose rows are blockWidth wide, mirroring
 * each row horizontally and shifting it by the block's x and y. When matrix exists, values are
 * stored into it directly from parallel rows. Otherwise each value is written as four bytes at its
 * cell's position in a shared stream, under a lock.
 */
using System.Threading.Tasks;

internal sealed class ParallelRowWriter : BlockOperation
{
    public ParallelRowWriter(int width, int height)
        : base(new Bitmap3(width, height))
    {
    }

    public override unsafe void WriteRows(BlockRegion workingBlockPixelFormat, int[] data, ColorBuffer channels, ColorBuffer reserve)
    {
        var originalStride = workingBlockPixelFormat.c();
        var blockWidth = iwc().GetWidth();
        var width = workingBlockPixelFormat.t();
        var x = workingBlockPixelFormat.n();
        var y = workingBlockPixelFormat.B();
        var matrix = d();

        // Pins data so the unsafe pointer pResult stays valid for all parallel iterations.
        using (var xFixedSource = new PinnedArray<int>(data))
        {
            var pResult = xFixedSource.d();

            if (matrix != null)
            {
                // Each i is one source row of originalStride values and maps to destination row
                // i+y. Distinct rows and columns give distinct cells, so these parallel writes
                // never touch the same cell and need no lock.
                Parallel.For(
                    0,
                    width,
                    i =>
                    {
                        var resI = i * originalStride;
                        for (var j = 0; j < originalStride; j++)
                        {
                            // Mirrored column: with blockWidth 10, x 2 and j 0, the value lands in
                            // column 7.
                            var iosI = blockWidth - (j + x) - 1;
                            var predI = (i + y) * blockWidth;
                            var cellI = iosI + predI;
                            matrix[cellI] = pResult[resI + j];
                        }
                    }
                );
            }
            else
            {
                Parallel.For(
                    0,
                    width,
                    i =>
                    {
                        var resI = i * originalStride;
                        for (var j = 0; j < originalStride; j++)
                        {
                            var iosI = blockWidth - (j + x) - 1;
                            var predI = (i + y) * blockWidth;
                            var cellI = (iosI + predI) * 4;
                            // Seek and write share one stream position, so the pair must run under
                            // the lock; otherwise another thread could move the position in
                            // between.
                            lock (iwb().qziFOpA56jOExLI92y0cACAWmu0T5M4())
                            {
                                iwb().oziFd(cellI, SeekMode.Begin);
                                // GetBytes uses the machine's byte order for the four bytes.
                                iwb().oziFd(System.BitConverter.GetBytes(pResult[resI + j]), 0, 4);
                            }
                        }
                    }
                );
            }
        }
    }
}
