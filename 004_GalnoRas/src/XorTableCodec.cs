internal sealed class XorTableCodec : CipherBase
{
    internal XorTableCodec(string plainHtml) : base(plainHtml)
    {
        // ASCII turns each non-ASCII character into '?'. The input must have at least as many
        // characters as each table has entries, or indexing throws.
        byte[] bytesPlainHtml = System.Text.Encoding.ASCII.GetBytes(plainHtml);
        // Each byte keeps the input bits selected by row 0 and sets the bits of row 1. With row 0
        // = 0x0F, input 0x41 and row 1 = 0x80, the result is 0x81.
        for (int bytePosition = 0; bytePosition < aess().Length; bytePosition++)
        { aess()[bytePosition] = (byte)((LookupTables3.bitTable[0, bytePosition] & bytesPlainHtml[bytePosition]) | LookupTables3.bitTable[1, bytePosition]); }

        // Reads the aess() bytes filled by the loop above, so the two loops must stay in this
        // order.
        for (int bytePosition = 0; bytePosition < aest().Length; bytePosition++)
        { aest()[bytePosition] = (byte)(aess()[bytePosition] ^ (LookupTables3.bitTable[1, bytePosition] | bytesPlainHtml[bytePosition])); }
    }

    /// <summary>
    /// Xors the first table byte with (input character + second table byte - third table byte)
    /// and returns the result in character form.
    /// </summary>
    internal override char GetFirstChar(string encryptedStream, int currentBytePosition) { ushort representByte = (ushort)(aess()[currentBytePosition] ^ (encryptedStream[currentBytePosition] + aest()[currentBytePosition] - aesu()[currentBytePosition])); return (char)representByte; }

    /// <summary>
    /// Ors the second table byte with the second row of the lookup table
    /// and returns the result in character form.
    /// </summary>
    internal override char GetSecondChar(string encryptedStream, int currentBytePosition) { ushort representByte = (ushort)(aest()[currentBytePosition] | LookupTables3.bitTable[1, currentBytePosition]); return (char)representByte; }

    /// <summary>
    /// Ors the second table byte with the second row of the lookup table
    /// and returns the result in character form.
    /// </summary>
    internal override char GetThirdChar(string encryptedStream, int currentBytePosition) { char representByte = '0'; representByte = ((currentBytePosition % 3) == 0) ? (char)(aest()[currentBytePosition] | LookupTables3.bitTable[1, currentBytePosition]) : (char)(aest()[currentBytePosition] | LookupTables3.bitTable[1, currentBytePosition]); return representByte; }

    /// <summary>
    /// Builds a new codec, so its tables come from the new input and not from this instance.
    /// </summary>
    internal override CipherBase CreateFrom(string srcHtml) { return new XorTableCodec(srcHtml); }
}
