/// <summary>
/// Gives BlockWriter six Write signatures: a region with int or long values, each with or without a
/// target region, and byte data with a region and a CallContext, with or without a target region.
/// Callers cannot use any of them to store pixels, because every body delegates to
/// NotSupportedHelper.
/// </summary>
internal sealed class BlockWriter
{
    /// <summary>
    /// None of these overloads reads its arguments; each one only calls NotSupportedHelper.Throw().
    /// </summary>
    public void Write(ImageRegion region, int[] values)
    {
        NotSupportedHelper.Throw();
    }

    public void Write(byte[] data, ImageRegion region, CallContext context)
    {
        NotSupportedHelper.Throw();
    }

    public void Write(ImageRegion region, long[] values)
    {
        NotSupportedHelper.Throw();
    }

    public void Write(ImageRegion region, int[] values, ImageRegion target)
    {
        NotSupportedHelper.Throw();
    }

    public void Write(ImageRegion region, long[] values, ImageRegion target)
    {
        NotSupportedHelper.Throw();
    }

    public void Write(ImageRegion region, byte[] data, ImageRegion target, CallContext context)
    {
        NotSupportedHelper.Throw();
    }
}
