/// <summary>
/// Produces pseudo-random bytes by repeatedly hashing a seed, a state and two counters.
/// </summary>
internal sealed class CounterStream : IRandomSource
{
    /// <summary>
    /// Counts GenerateState calls, starting at 1. Each time the incremented value is a multiple of
    /// 10 the seed is rehashed, so the first rehash comes on the ninth call.
    /// </summary>
    private long stateCounter;
    private long seedCounter;
    private ByteBuffer3 digest;
    private byte[] state;
    private byte[] seed;

    /// <summary>
    /// Seed and state are both one digest long, because FinishDigest writes a full digest into
    /// each.
    /// </summary>
    public CounterStream(ByteBuffer3 digest)
    {
        this.digest = digest;
        seed = new byte[digest.GetDigestSize()];
        seedCounter = 1L;
        state = new byte[digest.GetDigestSize()];
        stateCounter = 1L;
    }

    /// <summary>
    /// Folds data, if non-empty, and the old seed into a new seed. The lock serializes use of the
    /// one shared digest.
    /// </summary>
    public void WriteBlock(byte[] data)
    {
        lock (this)
        {
            if (!ArrayComparer.IsNullOrEmpty(data))
                UpdateDigest(data);
            UpdateDigest(seed);
            FinishDigest(seed);
        }
    }

    public void WriteCounter(long value)
    {
        lock (this)
        {
            UpdateDigest(value);
            UpdateDigest(seed);
            FinishDigest(seed);
        }
    }

    public void WriteAll(byte[] buffer)
    {
        WriteRange(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Always rehashes the state before copying, so every call starts from fresh bytes. With a
    /// 32-byte digest and count 70, GenerateState runs three times: at start, after 32 bytes and
    /// after 64 bytes.
    /// </summary>
    public void WriteRange(byte[] buffer, int offset, int count)
    {
        lock (this)
        {
            int stateOffset = 0;
            GenerateState();
            int end = offset + count;
            for (int i = offset; i < end; i++)
            {
                if (stateOffset == state.Length)
                {
                    GenerateState();
                    stateOffset = 0;
                }
                buffer[i] = state[stateOffset++];
            }
        }
    }

    private void CycleSeed()
    {
        UpdateDigest(seed);
        UpdateDigest(seedCounter++);
        FinishDigest(seed);
    }

    /// <summary>
    /// The new state hashes the counter, the previous state and the seed, so it depends on every
    /// earlier state.
    /// </summary>
    private void GenerateState()
    {
        UpdateDigest(stateCounter++);
        UpdateDigest(state);
        UpdateDigest(seed);
        FinishDigest(state);
        if (stateCounter % 10L == 0L)
            CycleSeed();
    }

    private void UpdateDigest(long value)
    {
        byte[] bytes = new byte[8];
        ByteConverter.ToBytes((ulong)value, bytes);
        digest.Update(bytes, 0, bytes.Length);
    }

    private void UpdateDigest(byte[] data)
    {
        digest.Update(data, 0, data.Length);
    }

    private void FinishDigest(byte[] result)
    {
        digest.Finish(result, 0);
    }
}
