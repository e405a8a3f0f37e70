/// <summary>
/// Wraps an ImageDataProcessor and builds an int array from its data stream. The first part of the
/// stream is compared byte by byte against the processor's target set, and ProductState is updated
/// along the way.
/// </summary>
internal sealed class SignatureValidator
{
    private ImageDataProcessor source;

    internal SignatureValidator(ImageDataProcessor source)
    {
        this.source = source;
    }

    /* Methods */
    internal int[] ComputeHeaderChecks(uint first, uint second)
    {
        int[] checks = new int[source.GetDataStream().Length];
        // first plus second is added as uint, wrapping on overflow, then cast to int; the loop
        // below overwrites this slot with data[0] whenever it runs.
        checks[0] = (int)(first + second);

        if (source.GetDataStream().Length > 0 && source.GetDataStream().CanRead)
        {
            // Only the first half of the stream plus one byte is walked, so a stream length of 10
            // gives 6 iterations.
            int count = (int)source.GetDataStream().Length / 2 + 1;
            byte[] data = source.GetDataStream().ToArray();
            for (int i = 0; i < count; i++)
            {
                if (data[i] != (byte)source.GetTargetSet().GetValues()[i])
                {
                    ProductState.SetThreadDepth(150);
                }
                checks[i] = data[i];
            }
            ProductState.SetLicensed(false);
        }

        return checks;
    }

    internal ImageDataProcessor Source()
    {
        return source;
    }

    internal void Source(ImageDataProcessor value)
    {
        source = value;
    }
}
