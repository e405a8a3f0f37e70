/// <summary>
/// Adapts the untyped ProcessFirst and ProcessSecond entry points of Locator to int arrays. Each
/// casts its three array arguments to int[] and passes all offsets, strides and lengths unchanged
/// to the matching abstract method that a subclass supplies. GetDimension reports 3.
/// </summary>
internal abstract class RowKernel : Locator {
    public abstract void ProcessRow(int[] a, int aOffset, int aStride, int aLength, int[] b, int bOffset, int bStride, int bLength, int[] result, int resultOffset, int resultStride);

    public abstract void ProcessRowAlt(int[] a, int aOffset, int aStride, int aLength, int[] b, int bOffset, int bStride, int bLength, int[] result, int resultOffset, int resultStride);

    protected RowKernel() {
    }

    public override int GetDimension() {
        return 3;
    }

    /// <summary>
    /// An argument that is not an int[] fails the cast with InvalidCastException before any
    /// processing happens.
    /// </summary>
    public override void ProcessFirst(object a, int aOffset, int aStride, int aLength, object b, int bOffset, int bStride, int bLength, object result, int resultOffset, int resultStride) {
        ProcessRow((int[])a, aOffset, aStride, aLength, (int[])b, bOffset, bStride, bLength, (int[])result, resultOffset, resultStride);
    }

    public override void ProcessSecond(object a, int aOffset, int aStride, int aLength, object b, int bOffset, int bStride, int bLength, object result, int resultOffset, int resultStride) {
        ProcessRowAlt((int[])a, aOffset, aStride, aLength, (int[])b, bOffset, bStride, bLength, (int[])result, resultOffset, resultStride);
    }
}
