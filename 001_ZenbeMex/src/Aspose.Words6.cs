/// <summary>
/// Decodes a whole grid of fixed-size float blocks from a bit-packed reader at construction, then
/// serves one block at a time by index. The constructor computes the strides before decoding.
/// ReadBlocks uses those strides to turn a multi-dimensional index into a position and copies that
/// block's floats into a new array.
/// </summary>
internal sealed class StridedBlockReader {
    private float[] values;
    private int[] strides;
    private readonly int length;
    private readonly int blockSize;

    internal StridedBlockReader(int[] dimensions, int blockSize, CharReader reader, byte bitsPerValue) {
        length = dimensions.Length;
        this.blockSize = blockSize;
        ComputeStrides(dimensions);
        LoadValues(dimensions, reader, bitsPerValue);
    }

    internal int GetLength() {
        return length;
    }

    internal int GetBlockSize() {
        return blockSize;
    }

    /// <summary>
    /// The flat offset is the index dotted with the strides, times the block size. For example,
    /// with dimensions {4, 3}, block size 2 and indices {1, 2}, the strides are {1, 4} and the copy
    /// starts at (1 + 8) * 2 = 18.
    /// </summary>
    internal float[] ReadBlocks(int[] indices) {
        int offset = 0;
        for (int i = 0; i < indices.Length; i++) {
            offset += indices[i] * strides[i] * GetBlockSize();
        }
        float[] block = new float[GetBlockSize()];
        for (int i = 0; i < GetBlockSize(); i++) {
            block[i] = values[i + offset];
        }
        return block;
    }

    private void ComputeStrides(int[] dimensions) {
        strides = new int[dimensions.Length];
        // The first dimension varies fastest, because each stride is the product of all earlier
        // dimensions.
        strides[0] = 1;
        for (int i = 1; i < strides.Length; i++) {
            strides[i] = strides[i - 1] * dimensions[i - 1];
        }
    }

    private void LoadValues(int[] dimensions, CharReader reader, byte bitsPerValue) {
        int total = System.Linq.Enumerable.Aggregate(dimensions, 1, (product, dimension) => product * dimension) * GetBlockSize();
        values = new float[total];
        SampleUnpacker.Decoder decoder = SampleUnpacker.ForBitDepth(bitsPerValue);
        // Rounds up to whole bytes; for example, 5 values at 4 bits need 20 bits, so 3 bytes are
        // read.
        int byteCount = (int)System.Math.Ceiling((decimal)total * bitsPerValue / 8m);
        using (RowLease<byte> lease = RowLease<byte>.Rent(byteCount)) {
            // Decoding starts from position 0, wherever the reader was left.
            reader.SetPosition(0L);
            reader.Read(lease.GetArray(), 0, byteCount);
            decoder(lease.GetArray(), values, total);
        }
    }
}
