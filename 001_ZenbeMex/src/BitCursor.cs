/// <summary>
/// The common state of bit readers.
/// </summary>
internal abstract class BitCursor
{
    // The flag that specifies if bits are read from the most significant one.
    protected readonly bool msbFirst;

    // Bit accumulator.
    protected byte currentByte;

    // Bit counter.
    protected int bitIndex;

    // Base constructor.
    protected BitCursor(bool isMsbFirst)
    {
        msbFirst = isMsbFirst;
        // A new cursor starts with an empty accumulator and at bit 0.
        ResetState();
    }

    // Reset accumulator and counter.
    protected void ResetState()
    {
        currentByte = 0;
        bitIndex = 0;
    }

    // Get a bit mask from a bit counter.
    protected byte GetCurrentMask()
    {
        // If bits are read from the most significant one, the mask is computed from that end too.
        return msbFirst ? (byte) (0x80 >> bitIndex) : (byte) (0x1 << bitIndex);
    }
}
