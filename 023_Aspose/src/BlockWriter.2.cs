internal sealed class BlockWriter
{
    /// <summary>
    /// None of these overloads reads its arguments; each one only calls NotSupportedHelper.d().
    /// </summary>
    public void Write(ImageRegion region, int[] values)
    {
        NotSupportedHelper.d();
    }

    public void Write(byte[] data, ImageRegion region, CallContext context)
    {
        NotSupportedHelper.d();
    }

    public void Write(ImageRegion region, long[] values)
    {
        NotSupportedHelper.d();
    }

    public void Write(ImageRegion region, int[] values, ImageRegion target)
    {
        NotSupportedHelper.d();
    }

    public void Write(ImageRegion region, long[] values, ImageRegion target)
    {
        NotSupportedHelper.d();
    }

    public void Write(ImageRegion region, byte[] data, ImageRegion target, CallContext context)
    {
        NotSupportedHelper.d();
    }
}
