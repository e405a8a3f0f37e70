/// <summary>
/// Maps each byte to one char by adding 0xF000, so byte 0x41 becomes U+F041. It reports a block
/// size of 1 for any length and decodes with code page 1252.
/// </summary>
internal sealed class PrivateUseEncoding : mnl
{
    public PrivateUseEncoding()
    {
    }

    public override string EncodeBytesToPrivate(byte[] bytes)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(bytes.Length);
        foreach (byte value in bytes)
        {
            builder.Append((char) (value + 0xf000));
        }
        return builder.ToString();
    }

    public override int GetBlockSize(int length)
    {
        return 1;
    }

    public override string DecodeWindows1252(byte[] bytes)
    {
        return System.Text.Encoding.GetEncoding(0x4e4).GetString(bytes);
    }
}
