/// <summary>
/// A key whose equality needs both the base comparison and equal byte contents. Its hash mixes the
/// base hash with a content hash built by multiplying by 31 and adding each byte. Bytes {1, 2} give
/// 1*31+2 = 33, and null bytes give 0. Unchecked arithmetic lets long arrays wrap around instead of
/// throwing.
/// </summary>
internal sealed class ByteArrayKey : ReadContext
{
    private byte[] bytes;

    internal ByteArrayKey(ReadContext source)
        : base(source)
    {
    }

    internal byte[] GetBytes()
    {
        return this.bytes;
    }

    internal void SetBytes(byte[] value)
    {
        this.bytes = value;
    }

    protected bool IsEqualTo(ByteArrayKey other)
    {
        if (base.d(other))
        {
            return ArrayComparer2.d<byte>(this.bytes, other.bytes);
        }
        return false;
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)this == other)
        {
            return true;
        }
        if (other.GetType() != GetType())
        {
            return false;
        }
        return this.IsEqualTo((ByteArrayKey)other);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int contentHash = 0;
            if (this.bytes != null)
            {
                foreach (byte value in this.bytes)
                {
                    contentHash = contentHash * 31 + value;
                }
            }
            return (base.GetHashCode() * 397) ^ contentHash;
        }
    }
}
