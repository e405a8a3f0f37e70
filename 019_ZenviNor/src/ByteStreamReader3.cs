/// <summary>
/// Reads fields one after another from a byte array and moves the position forward by each field's
/// width: 4 bytes for 32-bit values, 8 for a double, 1 for a byte, and 128 for a matrix of 16
/// doubles filled row by row. Strings end in a zero terminator, and the span they take up,
/// terminator included, is padded to a multiple of 4, so ANSI "abc" takes 4 bytes and "abcd" takes
/// 8. Unicode scanning steps in 2-byte units from the position, looking for a double zero. If no
/// terminator is found, the length is 0 and the position still moves on by 4.
/// </summary>
internal class ByteStreamReader3
{
    protected byte[] buffer;
    protected int position;
    private RecordKind2 owner;

    public ByteStreamReader3(byte[] buffer)
    {
        this.buffer = buffer;
        this.position = 0;
    }

    public RecordKind2 GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(RecordKind2 value)
    {
        this.owner = value;
    }

    public virtual void Reset()
    {
    }

    protected int ReadInt32()
    {
        int value = ByteConverter.ReadInt32At(this.buffer, this.position);
        this.position += 4;
        return value;
    }

    protected uint ReadUInt32()
    {
        uint value = ByteConverter.ReadUInt32At(this.buffer, this.position);
        this.position += 4;
        return value;
    }

    protected double ReadDouble()
    {
        double value = ByteConverter.ReadDoubleAt(this.buffer, this.position);
        this.position += 8;
        return value;
    }

    protected byte ReadByte()
    {
        byte value = this.buffer[this.position];
        this.position += 1;
        return value;
    }

    protected string ReadAnsiString(CodePageSettings settings)
    {
        int length = GetAnsiStringLength();
        string value = ByteConverter.DecodeString(this.buffer, this.position, length, settings, ZenviNor.CodePages.Default);
        length += 1;
        int remainder = length % 4;
        if (remainder != 0)
        {
            length += 4 - remainder;
        }

        this.position += length;
        return value;
    }

    protected string ReadUnicodeString(CodePageSettings settings)
    {
        int length = GetUnicodeStringLength();
        int charsRead;
        string value = ByteConverter.DecodeUnicodeString(this.buffer, this.position, length / 2, settings, out charsRead);
        length += 2;
        if (length % 4 != 0)
        {
            this.position += length + (4 - length % 4);
            return value;
        }

        this.position += length;
        return value;
    }

    private int GetAnsiStringLength()
    {
        for (int i = this.position; i < this.buffer.Length; i++)
        {
            if (this.buffer[i] == 0)
            {
                return i - this.position;
            }
        }

        return 0;
    }

    private int GetUnicodeStringLength()
    {
        for (int last = this.buffer.Length - 1, i = this.position; i < last; i += 2)
        {
            if (this.buffer[i] == 0 && this.buffer[i + 1] == 0)
            {
                return i - this.position;
            }
        }

        return 0;
    }

    protected Matrix4 ReadMatrix4()
    {
        Matrix4 matrix = new Matrix4();
        for (int row = 0; row < 4; row++)
        {
            for (int column = 0; column < 4; column++)
            {
                matrix.GetElements()[row, column] = ReadDouble();
            }
        }

        return matrix;
    }
}
