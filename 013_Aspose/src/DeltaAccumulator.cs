/// <summary>
/// Sums per-pixel channel differences from a flat array that holds four values per pixel.
/// </summary>
internal sealed class DeltaAccumulator : Vs
{
    private readonly long[] p;

    public DeltaAccumulator(long[] p)
    {
        this.p = p;
    }

    public void AccumulateDelta(int xPos, int rightPixel, long[] errors)
    {
        // For each color component
        for (var b = 0; b < 4; b++)
        {
            // Calculate the estimation
            long result = this.p[b + rightPixel * 4] - this.p[b + xPos * 4];

            // If estimation is not zero
            if (result != 0)
            {
                // Add estimation to error sequence
                errors[b] += result;
            }
        }
    }
}
