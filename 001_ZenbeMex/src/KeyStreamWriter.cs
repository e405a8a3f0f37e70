/// <summary>
/// Produces bytes from a hash digest, keeping a seed buffer and a state buffer, both sized by
/// digest.GetPosition(), with a counter for each that starts at 1. WriteBuffer and WriteLong mix
/// caller data into the seed by hashing it with the current seed. WriteSlice regenerates the state
/// once up front and again each time all its bytes are used, copying state bytes into the caller's
/// array. A regeneration hashes the counter as 8 little-endian bytes, the state and the seed into
/// the state, and rehashes the seed whenever the incremented counter is a multiple of ten. Public
/// methods lock the instance.
/// </summary>
internal sealed class KeyStreamWriter : IBufferWriter3
{
    private long stateCounter;
    private long seedCounter;
    private IByteStream digest;
    private byte[] state;
    private byte[] seed;

    public KeyStreamWriter(IByteStream digest)
    {
        this.digest = digest;
        seed = new byte[(digest.GetPosition())];

        seedCounter = 1;
        state = new byte[(digest.GetPosition())];

        stateCounter = 1;
    }

    public void WriteBuffer(byte[] data)
    {
        lock (this)
        {
            if (!ByteArrayHelper.IsNullOrEmpty(data))
            {
                DigestBytes(data);
            }

            DigestBytes(seed);
            FinishDigest(seed);
        }
    }

    public void WriteLong(long value)
    {
        lock (this)
        {
            DigestLong(value);

            DigestBytes(seed);
            FinishDigest(seed);
        }
    }

    public void WriteRaw(byte[] data)
    {
        WriteSlice(data, 0, data.Length);
    }

    public void WriteSlice(byte[] data, int offset, int count)
    {
        lock (this)
        {
            int stateIndex = 0;

            GenerateState();

            for (int end = offset + count, i = offset; i < end; i++)
            {
                if (stateIndex == state.Length)
                {
                    GenerateState();
                    stateIndex = 0;
                }

                data[i] = state[stateIndex++];
            }
        }
    }

    private void Reseed()
    {
        DigestBytes(seed);
        DigestLong(seedCounter++);
        FinishDigest(seed);
    }

    private void GenerateState()
    {
        DigestLong(stateCounter++);
        DigestBytes(state);
        DigestBytes(seed);
        FinishDigest(state);

        if (stateCounter % 10 == 0)
        {
            Reseed();
        }
    }

    private void DigestLong(long value)
    {
        byte[] bytes = new byte[8];
        EndianBitConverter.WriteUInt64LittleEndian((ulong)value, bytes);
        digest.WriteChunk(bytes, 0, bytes.Length);
    }

    private void DigestBytes(byte[] data)
    {
        digest.WriteChunk(data, 0, data.Length);
    }

    private void FinishDigest(byte[] output)
    {
        digest.ReadInto(output, 0);
    }
}
