    /// <summary>
    /// Builds a record of kind 2129 whose payload follows one of two fixed layouts: a ten-byte
    /// default, or a text layout carrying a font's string. The constructor sets only the kind, so
    /// the payload comes from whichever Init method runs last.
    /// </summary>
    internal sealed class HeaderPacket3 : PayloadRecord
    {
        internal HeaderPacket3()
        {
            SetKind(2129);
        }

        internal void InitDefaults()
        {
            SetSize(10);
            payload = new byte[10];
            payload[0] = 81;
            payload[1] = 8;
            payload[4] = 38;
            payload[5] = 16;
            payload[6] = 2;
            payload[8] = 9;
        }

        [Toggle(true)]
        internal void InitWithText(FontSpec font)
        {
            // Encoding.Unicode gives two bytes per character. For a 5-character string the size is
            // 24 + 10 = 34, bytes 6–7 hold 34 − 8 = 26 in the platform's byte order, and the text
            // fills bytes 24–33.
            byte[] array = System.Text.Encoding.Unicode.GetBytes(font.tjc());
            SetSize((short)(24 + array.Length));
            payload = new byte[GetSize()];
            payload[0] = 81;
            payload[1] = 8;
            payload[4] = 49;
            byte[] src = System.BitConverter.GetBytes((short)(GetSize() - 8));
            System.Array.Copy(src, 0, payload, 6, 2);
            payload[8] = 200;
            payload[10] = 1;
            payload[12] = byte.MaxValue;
            payload[13] = 127;
            payload[14] = 188;
            payload[15] = 2;
            payload[19] = 2;
            // Stores the character count, not the byte count. The byte cast keeps only the low 8
            // bits for strings longer than 255 characters.
            payload[22] = (byte)font.tjc().Length;
            payload[23] = 1;
            System.Array.Copy(array, 0, payload, 24, array.Length);
        }
    }
