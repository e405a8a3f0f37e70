/// <summary>
/// Handles record bodies for a bounds pass. Window origin and extent records return true. A
/// stretch-DIB record has its first 22 bytes skipped and its remainder kept as the payload, which
/// GetPayload exposes. Every other record returns false.
/// </summary>
internal sealed class ExtraDataRecordReader : BoundsCalculator2
{
    private byte[] payload;

    protected override bool ReadRecordBody(RecordType type, int size)
    {
        switch (type)
        {
            case RecordType.SetWindowOrg:
            case RecordType.SetWindowExt:
                return true;
            case RecordType.StretchDib:
                this.GetReader().BaseStream.Position += 22L;
                int dataSize = size - 22;
                long available = this.GetReader().BaseStream.Length - this.GetReader().BaseStream.Position;
                // Rejects a negative remainder or one longer than what is left in the stream. For
                // example, size 30 leaves 8 bytes to read.
                if (dataSize < 0 || dataSize > available)
                    return false;
                this.payload = ImageDataReader.ReadBytes(this.GetReader(), dataSize);
                return false;
            default:
                return false;
        }
    }

    internal byte[] GetPayload()
    {
        return this.payload;
    }
}
