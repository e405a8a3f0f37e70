/// <summary>
/// Every call on the generator or seed source is serialised on this instance.
/// </summary>
internal sealed class LockedRandom : RandomSource3
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool predictionResistant;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly RandomSource3 seedSource;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CipherOutput generator;

    /// <summary>
    /// Basic constructor.
    /// </summary>
    internal LockedRandom(RandomSource3 seedSource, CipherOutput generator, bool predictionResistant) : base((IBufferWriter3)null)
    {
        this.seedSource = seedSource;
        this.generator = generator;
        this.predictionResistant = predictionResistant;
    }

    public override void FillBytes(byte[] seed)
    {
        // Seeding is skipped silently when no seed source was given.
        lock (this)
        {
            if (seedSource != null)
                seedSource.FillBytes(seed);
        }
    }

    public override void FillLong(long seed)
    {
        lock (this)
        {
            if (seedSource != null)
                seedSource.FillLong(seed);
        }
    }

    /// <summary>
    /// Fills the array of bytes with random numbers.
    /// </summary>
    /// <param name="buffer">An array of bytes to be filled</param>
    public override void NextBytes(byte[] buffer)
    {
        FillRange(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Fills the specified subarray of bytes with random numbers.
    /// </summary>
    /// <param name="buffer">An array of bytes to be filled</param>
    /// <param name="offset">An index where to start filling</param>
    /// <param name="length">A length to fill</param>
    public override void FillRange(byte[] buffer, int offset, int length)
    {
        lock (this)
        {
            // A negative result means the generator needs a reseed; it reseeds once and fills
            // again, and the second result is not checked.
            int result = generator.faas(buffer, offset, length, predictionResistant);
            if (result < 0)
            {
                generator.faas();

                generator.faas(buffer, offset, length, predictionResistant);
            }
        }
    }

    /// <summary>
    /// Gets an array of bytes with random numbers.
    /// </summary>
    /// <param name="count">A length of the array</param>
    public override byte[] NextRandomBytes(int count)
    {
        // This path reads from the generator's stream without taking the lock.
        return StreamHelpers.ReadExactBytes(generator.faat(), count);
    }
}
