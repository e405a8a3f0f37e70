internal sealed partial class CadBinaryWriter : ICadAttributeWriter
{
    private ZenviNor.StreamContainer _stream;

    private readonly System.Text.Encoding _encoding;

    public CadBinaryWriter(ZenviNor.StreamContainer stream, System.Text.Encoding encoding)
    {
        _stream = stream;
        _encoding = encoding;
        dgcx();
    }

    public void SetAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, bool A_1)
    {
        WriteCode(A_0);
        WriteBool(A_1);
    }

    public void SetAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, double A_1, bool A_2)
    {
        WriteCode(A_0);
        WriteDouble(A_1);
    }

    public void SetAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, short A_1)
    {
        WriteCode(A_0);
        WriteShort(A_1);
    }

    public void SetAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, string A_1)
    {
        WriteCode(A_0);
        // Only values tagged Cad003 get the resource-string replacement. A null value or any other
        // code passes through unchanged, and WriteString then emits just the terminator for null.
        string value = ((A_0 != ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad003 || A_1 == null) ? A_1 : A_1.Replace(ResourceStrings2.GetString(-923320041), ResourceStrings2.GetString(-923330448)));
        WriteString(value);
    }

    public void SetAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, int A_1)
    {
        WriteCode(A_0);
        WriteInt(A_1);
    }

    public void SetAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, long A_1)
    {
        WriteCode(A_0);
        WriteLong(A_1);
    }

    public void SetAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, ZenviNor.FileFormats.Cad.CadParameters.CadParameter A_1, bool A_2 = false)
    {
        WriteCode(A_0);
        WriteParameter(A_1);
    }

    /// <summary>
    /// Takes a raw numeric code and writes it as a 2-byte short, the same width WriteCode uses.
    /// This lets a caller emit a code that has no enum member.
    /// </summary>
    public void SetAttribute(int A_0, string A_1)
    {
        WriteShort((short)A_0);
        WriteString(A_1);
    }

    public void SetEscapedAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, string A_1)
    {
        // A_1 must be non-null because Replace is called on it. The escaped result still goes
        // through the Cad003 rule in SetAttribute.
        string str = A_1.Replace(ResourceStrings2.GetString(-923319949), ResourceStrings2.GetString(-923319957));
        SetAttribute(A_0, str);
    }

    private void WriteInt(int A_0)
    {
        // BitConverter uses the machine's byte order, which is little-endian on common platforms.
        // An int takes 4 bytes, a short 2, and a double or long 8.
        byte[] bytes = global::System.BitConverter.GetBytes(A_0);
        _stream.Write(bytes);
    }

    private void WriteShort(short A_0)
    {
        byte[] bytes = global::System.BitConverter.GetBytes(A_0);
        _stream.Write(bytes);
    }

    private void WriteDouble(double A_0)
    {
        byte[] bytes = global::System.BitConverter.GetBytes(A_0);
        _stream.Write(bytes);
    }

    private void WriteBool(bool A_0)
    {
        // A boolean takes one byte, 1 or 0, not the two bytes used for the code before it.
        byte value = (byte)(A_0 ? 1 : 0);
        _stream.WriteByte(value);
    }

    private void WriteCode(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0)
    {
        byte[] bytes = global::System.BitConverter.GetBytes((short)A_0);
        _stream.Write(bytes);
    }

    private void WriteParameter(ZenviNor.FileFormats.Cad.CadParameters.CadParameter param)
    {
        // The value writer is picked from the runtime type of param. A null param matches no
        // pattern, so nothing follows its code.
        if (param is ZenviNor.FileFormats.Cad.CadParameters.CadStringParameter cadStringParameter)
        {
            WriteString(cadStringParameter.Value);
        }
        if (param is ZenviNor.FileFormats.Cad.CadParameters.CadLongParameter cadLongParameter)
        {
            WriteLong(cadLongParameter.Value);
        }
        if (param is ZenviNor.FileFormats.Cad.CadParameters.CadIntParameter cadIntParameter)
        {
            WriteInt(cadIntParameter.Value);
        }
        if (param is ZenviNor.FileFormats.Cad.CadParameters.CadDoubleParameter cadDoubleParameter)
        {
            WriteDouble(cadDoubleParameter.Value);
        }
        if (param is ZenviNor.FileFormats.Cad.CadParameters.CadBoolParameter cadBoolParameter)
        {
            WriteBool(cadBoolParameter.Value);
        }
        if (param is ZenviNor.FileFormats.Cad.CadParameters.CadShortParameter cadShortParameter)
        {
            WriteShort(cadShortParameter.Value);
        }
    }

    private void WriteLong(long A_0)
    {
        byte[] bytes = global::System.BitConverter.GetBytes(A_0);
        _stream.Write(bytes);
    }

    private void WriteString(string A_0)
    {
        // A null string writes only the zero terminator byte.
        if (A_0 != null)
        {
            string text = DxfTagWriter.EscapeControlChars(A_0, _encoding);
            byte[] bytes = _encoding.GetBytes(text);
            _stream.Write(bytes);
        }
        WriteChar('\0');
    }

    private void WriteChar(char A_0)
    {
        // Convert.ToByte throws OverflowException for a char above 255. The only call in this
        // class passes '\0'.
        byte value = global::System.Convert.ToByte(A_0);
        _stream.WriteByte(value);
    }

    public void SetBinaryAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute A_0, byte[] A_1)
    {
        // Data is split into chunks of at most 127 bytes, and each chunk is its own record: the
        // code, a one-byte length, then the bytes. For 300 bytes, num = (300 + 126) / 127 = 3,
        // giving chunks of 127, 127 and 46 bytes.
        byte b = 127;
        // Max(1, ...) makes an empty array still produce one record with length 0. A null array
        // throws on Length.
        int num = global::System.Math.Max(1, (A_1.Length + b - 1) / b);
        for (int i = 0; i <= num - 1; i++)
        {
            WriteCode(A_0);
            int num2 = global::System.Math.Min(A_1.Length - b * i, (int)b);
            byte[] array = new byte[num2];
            global::System.Array.Copy(A_1, b * i, array, 0, num2);
            _stream.WriteByte((byte)num2);
            _stream.Write(array);
        }
    }
}
