/*
 * Holds three multiprecision integers as a PGP key block, either read in order from a byte reader
 * or built from three given numbers. WriteKeys emits them as a sequence in the same primary,
 * secondary, tertiary order. Any exception during encoding is turned into a null result instead of
 * being thrown.
 */
using System;

internal sealed class PgpCryptoProvider : BlockBase, ICaptioned
{
    internal MpiPacket PrimaryKey;
    internal MpiPacket SecondaryKey;
    internal MpiPacket TertiaryKey;

    public PgpCryptoProvider(ByteReader reader)
    {
        // Order matters here: each packet consumes the next value from the reader.
        PrimaryKey = new MpiPacket(reader);
        SecondaryKey = new MpiPacket(reader);
        TertiaryKey = new MpiPacket(reader);
    }

    public PgpCryptoProvider(BigNumber primary, BigNumber secondary, BigNumber tertiary)
    {
        PrimaryKey = new MpiPacket(primary);
        SecondaryKey = new MpiPacket(secondary);
        TertiaryKey = new MpiPacket(tertiary);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetCaption() => "PGP";

    public override byte[] GetEncodedData()
    {
        try
        {
            return base.GetEncodedData();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public BigNumber GetPrimaryKey()
    {
        return this.PrimaryKey.GetValue();
    }

    public BigNumber GetSecondaryKey()
    {
        return this.SecondaryKey.GetValue();
    }

    public BigNumber GetTertiaryKey()
    {
        return this.TertiaryKey.GetValue();
    }

    public override void WriteKeys(ByteWriter writer)
    {
        BlockBase[] items = new BlockBase[3];
        items[0] = PrimaryKey;
        items[1] = SecondaryKey;
        items[2] = TertiaryKey;
        writer.WriteSequenceOf(items);
    }
}
