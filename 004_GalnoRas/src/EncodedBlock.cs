/*
 * Reads and writes a small tagged binary record: a kind byte, an item-type byte, then a body whose
 * shape depends on the kind. The stream constructor and WriteTo follow the same layout. The other
 * three constructors build kind 0 (no body), kind 1 (data bytes) and kind 3 (data bytes plus an
 * index byte).
 */
using System.IO;

internal sealed class EncodedBlock : BlockBase
{
    internal int kind;
    internal CipherParameters2 itemType;
    internal byte[] data;
    internal int dataIndex = -1;
    internal int extraValue = -1;

    internal EncodedBlock(Stream stream)
    {
        this.kind = stream.ReadByte();
        this.itemType = (CipherParameters2)stream.ReadByte();
        // Kind 101 carries three fixed bytes, which are skipped on read and written back as
        // constants, then one extra byte. Kind 0 has no body, and any other kind has eight data
        // bytes.
        if (this.kind != 101)
        {
            if (this.kind != 0)
            {
                this.data = new byte[8];
                if (StreamUtility.ReadBlock(stream, this.data, 0, this.data.Length) < this.data.Length)
                {
                    throw new EndOfStreamException();
                }
                if (this.kind == 3)
                {
                    this.dataIndex = stream.ReadByte();
                    return;
                }
            }
        }
        else
        {
            stream.ReadByte();
            stream.ReadByte();
            stream.ReadByte();
            this.extraValue = stream.ReadByte();
        }
    }

    public EncodedBlock(CipherParameters2 itemType)
    {
        this.kind = 0;
        this.itemType = itemType;
    }

    public EncodedBlock(CipherParameters2 itemType, byte[] inputData)
    {
        this.kind = 1;
        this.itemType = itemType;
        this.data = inputData;
    }

    public EncodedBlock(CipherParameters2 itemType, byte[] inputData, int dataIndex)
    {
        this.kind = 3;
        this.itemType = itemType;
        this.data = inputData;
        this.dataIndex = dataIndex;
    }

    public int Kind()
    {
        return this.kind;
    }

    public CipherParameters2 ItemType()
    {
        return this.itemType;
    }

    public byte[] DataCopy()
    {
        return ArrayUtilities.CloneBytes(this.data);
    }

    public long Length()
    {
        return this.ComputeLength();
    }

    public long ComputeLength()
    {
        // Addition binds tighter than the shift, so the shift count is (dataIndex >> 4) + 6. With
        // dataIndex 96 this gives 16 << 12 = 65536, and with the default -1 it gives 31 << 5 =
        // 992; the value is computed as int and then widened.
        return (16 + (this.dataIndex & 15)) << (this.dataIndex >> 4) + 6;
    }

    public int ExtraValue()
    {
        return this.extraValue;
    }

    public override void WriteTo(ByteWriter writer)
    {
        writer.WriteByte((byte)this.kind);
        writer.WriteByte((byte)this.itemType);
        if (this.kind == 101)
        {
            writer.WriteByte(71);
            writer.WriteByte(78);
            writer.WriteByte(85);
            writer.WriteByte((byte)this.extraValue);
            return;
        }
        if (this.kind != 0)
        {
            writer.WriteBytes(this.data);
        }
        if (this.kind == 3)
        {
            writer.WriteByte((byte)this.dataIndex);
        }
    }
}
