/*
 * A binary record with a fixed signature, version 0 and flags 1; its ReadFields writes the header
 * and then the payload bytes to the stream.
 */
using SelneNo;

[Configuration(FormatKind.OptIn)]
[Label]
internal sealed class DataBlock : BinaryRecordBase
{
    [DefaultConstructor]
    public DataBlock()
    {
        Payload = new byte[0];
    }

    /// <summary>
    /// A null array returns early and leaves Payload unset; only an empty array is accepted.
    /// </summary>
    public DataBlock(byte[] data)
    {
        if (data == null)
        {
            return;
        }

        if (data.Length != 0)
        {
            throw new PsdFormatException2(StringTable.GetString(1522724334));
        }

        Payload = data;
    }

    public override int GetSignature2()
    {
        return 1853256308;
    }

    public override int GetVersion()
    {
        return 0;
    }

    public override int GetFlags()
    {
        return 1;
    }

    public override void ReadFields(StreamContainer stream, int version)
    {
        WriteHeader(stream);
        stream.Write(Payload);
    }
}
