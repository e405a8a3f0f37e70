internal sealed partial class ProtectedValue : NodeBase2
{
    /// <summary>
    /// Null when built from the single-argument constructor; GetHeaderInfo then returns null and
    /// Zip leaves the header out.
    /// </summary>
    private readonly HeaderBlock header;
    private readonly ByteSource2 payload;

    public ProtectedValue(byte[] d)
    {
        header = null;
        payload = ByteSequence.FromBytes(d);
    }

    public ProtectedValue(int d, byte[] e)
    {
        header = new HeaderBlock(d);
        payload = ByteSequence.FromBytes(e);
    }

    public static ProtectedValue FromObject(object d)
    {
        // A null argument gives null, not an exception.
        if (d == null)
        {
            return null;
        }

        // An argument that is already a ProtectedValue is returned as the same instance, without
        // re-wrapping.
        ProtectedValue e = d as ProtectedValue;
        if (e != null)
        {
            return e;
        }

        // Any other object goes through ArgumentList.FromObject and is wrapped with no header.
        return new ProtectedValue(ArgumentList.FromObject(d));
    }

    public static ProtectedValue FromSource(SourceStream d, bool e)
    {
        return new ProtectedValue(ArgumentList.FromStream(d, e));
    }

    public static ProtectedValue FromSourceRaw(SourceStream d, bool e)
    {
        return new ProtectedValue(ArgumentList.ReadFromStream(d, e));
    }

    public BigNumber GetHeaderInfo()
    {
        return header?.GetValue();
    }

    public HeaderBlock GetHeader()
    {
        return header;
    }

    public ByteSource2 GetPayload()
    {
        return payload;
    }

    public byte[] GetPayloadBytes()
    {
        return ByteArrayHelper.Clone(payload.GetOctets());
    }

    public override AsnObject Zip()
    {
        // With a header, the collection holds the header followed by the payload. Without one, it
        // holds the payload alone.
        if (header != null)
        {
            return new ValueCollection2(header, payload);
        }

        return new ValueCollection2(payload);
    }
}
