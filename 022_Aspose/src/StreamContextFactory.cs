/*
 * Builds stream contexts for saving and loading. Each call starts from a clone of
 * BlockKind.Default and copies BufferSizeHint when options are given; null options return the
 * clone unchanged.
 */
using Aspose.PSD;

internal static class StreamContextFactory
{
    public static BlockKind CreateImageContext(ImageOptionsBase options)
    {
        BlockKind context = BlockKind.Default.Clone();
        if (options != null)
        {
            context.SetBufferSizeHint(options.BufferSizeHint);
        }
        return context;
    }

    public static BlockKind CreateLoadContext(LoadOptions options)
    {
        BlockKind context = BlockKind.Default.Clone();
        if (options != null)
        {
            context.SetBufferSizeHint(options.BufferSizeHint);
        }
        return context;
    }
}
