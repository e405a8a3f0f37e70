/// <summary>
/// Builds a two-byte record of kind 0x33. Its first byte encodes the mode (3 Standard, 2
/// Compressed, 1 Raw, 0 otherwise), and its second byte stays 0.
/// </summary>
internal sealed class EncodingRecord : PayloadRecord
{
    internal EncodingRecord(EncodingMode mode)
    {
        SetKind((short)0x33);

        SetSize(2);

        this.payload = new byte[2];

        switch (mode)
        {
            case EncodingMode.Standard:
                payload[0] = 3;
                break;
            case EncodingMode.Compressed:
                payload[0] = 2;
                break;
            case EncodingMode.Raw:
                payload[0] = 1;
                break;
        }
    }
}
