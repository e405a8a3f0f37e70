/// <summary>
/// Inspects a readable container by reading a 12-byte header and requiring its C string to start
/// with PK. It then compares the next four bytes with a fixed marker and restores the position. A
/// match yields an mqg loader over ResourceArchive2, and a mismatch yields a CompositeReader over
/// StreamWrapper2; any earlier failure leaves loader null.
/// </summary>
internal sealed class StreamFormatDetector3 : IStreamSerializable
{
    private IStreamSerializable detected;

    [System.Runtime.CompilerServices.SpecialName]
    public IStreamSerializable Clone()
    {
        return detected;
    }

    private void SetDetected(IStreamSerializable value)
    {
        detected = value;
    }

    public void Save(ZenviNor.StreamContainer container, out IImageLoader loader)
    {
        loader = null;
        SetDetected(null);
        if (container == null)
        {
            return;
        }
        if (container.Stream == null)
        {
            return;
        }
        if (!container.CanRead)
        {
            return;
        }
        byte[] header = new byte[12];
        // A short read, such as a stream under 12 bytes, ends detection without a loader.
        if (container.Read(header, 0, header.Length) < header.Length)
        {
            return;
        }
        string signature = ByteArrayReader2.ReadCString(header, 0);
        if (!signature.StartsWith("PK"))
        {
            return;
        }
        long position = container.Position;
        byte[] zipMarker = new byte[]
        {
            0x50,
            0x4b,
            0x03,
            0x04
        };
        bool matches = true;
        foreach (byte expected in zipMarker)
        {
            if (expected != container.ReadByte())
            {
                matches = false;
                break;
            }
        }
        // Position is restored to just after the header before either loader is built.
        container.Position = position;
        if (!matches)
        {
            loader = new CompositeReader(signature, new StreamWrapper2(container.Stream));
            return;
        }
        loader = new mqg(signature, new ResourceArchive2(container.Stream));
    }
}
