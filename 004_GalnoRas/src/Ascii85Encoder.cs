using System.Text;

/// <summary>
/// This class converts a byte array into an ASCII85 string.
/// </summary>
internal sealed class Ascii85Encoder
{
    private uint tuple = 0;
    private readonly bool emitHeader;
    private readonly bool emitTrailer;
    private readonly byte[] encodedBlock = new byte[5];
    private readonly byte[] decodedBlock = new byte[4];
    private int lineLength;

    private Ascii85Encoder(bool emitHeader, bool emitTrailer)
    {
        this.emitHeader = emitHeader;
        this.emitTrailer = emitTrailer;
    }

    /// <summary>
    /// This function encodes a byte-array into ASCII85 string
    /// </summary>
    /// <param name="Value">Source to encodes</param>
    /// <param name="EmitHeader">when true the output string starts with '&lt;~'</param>
    /// <param name="EmitTrailer">when true the output string ends with '~&gt;'</param>
    internal static string Encode(byte[] Value, bool EmitHeader, bool EmitTrailer)
    {
        Ascii85Encoder instance = new Ascii85Encoder(EmitHeader, EmitTrailer);
        byte[] _Value = Value;
        return instance.EncodeArray(_Value);
    }

    /// <summary>
    /// This function encodes a byte-array into ASCII string
    /// </summary>
    /// <param name="Value"></param>
    private string EncodeArray(byte[] Value)
    {
        // Integer division gives 5 / 4 = 1, so the starting capacity equals the input length and
        // the builder grows as needed.
        StringBuilder sb = new StringBuilder(Value.Length * (encodedBlock.Length / decodedBlock.Length));
        lineLength = 0;
        if (emitHeader)
            Write(sb, "<~");

        int pos = 0;
        tuple = 0;
        foreach (byte a in Value)
        {
            // The fourth byte of a group fills the low 8 bits. The first three were shifted into
            // bits 24-31, 16-23 and 8-15.
            if (pos >= decodedBlock.Length - 1)
            {
                tuple |= a;

                // A group of four zero bytes is written as the single character 'z' instead of
                // "!!!!!".
                if (tuple == 0)
                    Write(sb, 'z');
                else
                    Write(sb);

                tuple = 0;
                pos = 0;
            }
            else
            {
                tuple |= (uint)a << (24 - (pos * 8));
                pos++;
            }
        }
        // Unused low bytes of a partial group are still zero, so n leftover bytes give n + 1
        // characters. For example, one byte gives two.
        if (pos > 0) Write(pos + 1, sb);
        if (emitTrailer)
            Write(sb, "~>");
        return sb.ToString();
    }

    /// <summary>
    /// Writes the entire block to the StringBuilder
    /// </summary>
    /// <param name="sb"></param>
    private void Write(StringBuilder sb)
    {
        Write(encodedBlock.Length, sb);
    }

    /// <summary>
    /// Writes 'Count' bytes to the StringBuilder
    /// </summary>
    /// <param name="Count">Number of bytes</param>
    /// <param name="sb"></param>
    private void Write(int Count, StringBuilder sb)
    {
        // Produces five base-85 digits, most significant first, each offset by 0x21 ('!').
        for (int index = encodedBlock.Length - 1; index >= 0; index--)
        {
            encodedBlock[index] = (byte)(tuple % 85 + 0x21);
            tuple /= 85;
        }

        for (int i = 0; i < Count; i++)
        {
            var c = (char)encodedBlock[i];
            Write(sb, c);
        }
    }

    private void Write(StringBuilder sb, string s)
    {
        if (lineLength + s.Length > 75)
        {
            lineLength = 0;
            sb.Append("\r\n");
        }
        else
            lineLength += s.Length;
        sb.Append(s);
    }

    private void Write(StringBuilder sb, char c)
    {
        sb.Append(c);
        lineLength++;
        // Output is wrapped with CRLF once a line reaches 75 characters.
        if (lineLength >= 75)
        {
            lineLength = 0;
            sb.Append("\r\n");
        }
    }

}
