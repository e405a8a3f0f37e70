/*
 * Holds three big numbers and a byte payload, and moves them to and from a stream in a fixed
 * order: primary, secondary, payload, tertiary. ReadFrom must keep the same order as WriteTo, or
 * the fields are misread.
 */
using System.IO;

internal sealed class TriplePacket
{
    protected BigNumber2 primary;
    protected BigNumber2 secondary;
    protected BigNumber2 tertiary;
    protected byte[] payload;

    /// <summary>
    /// The parameters follow stream order, with the payload before tertiary, unlike the field
    /// declarations.
    /// </summary>
    public TriplePacket(BigNumber2 primary, BigNumber2 secondary, byte[] payload, BigNumber2 tertiary)
    {
        this.primary = primary;
        this.secondary = secondary;
        this.payload = ByteUtil.Clone(payload);
        this.tertiary = tertiary;
    }

    public BigNumber2 GetTertiary()
    {
        return tertiary;
    }

    public BigNumber2 GetSecondary()
    {
        return secondary;
    }

    public BigNumber2 GetPrimary()
    {
        return primary;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public void WriteTo(Stream output)
    {
        BigNumberIO.Write(primary, output);
        BigNumberIO.Write(secondary, output);
        StreamIO.WriteBytes(payload, output);
        BigNumberIO.Write(tertiary, output);
    }

    /// <summary>
    /// Reads the fields in WriteTo's order, and the constructor passes the payload through
    /// ByteUtil.Clone.
    /// </summary>
    public static TriplePacket ReadFrom(Stream input)
    {
        BigNumber2 primary = BigNumberIO.Read(input);
        BigNumber2 secondary = BigNumberIO.Read(input);
        byte[] payload = StreamIO.ReadBytes(input);
        BigNumber2 tertiary = BigNumberIO.Read(input);
        return new TriplePacket(primary, secondary, payload, tertiary);
    }
}
