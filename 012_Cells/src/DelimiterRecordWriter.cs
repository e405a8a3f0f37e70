/// <summary>
/// Builds the payload of record kind 2155 for the delimiter of a BoxEntity. It sizes the buffer
/// from the delimiter kind and the text length, and sets flag bits in byte 12 from five boolean
/// getters. When a delimiter is present, it writes a character count at byte 14 and the characters
/// as two-byte little-endian units from byte 17.
/// </summary>
internal sealed class DelimiterRecordWriter : PayloadRecord
{
    internal DelimiterRecordWriter()
    {
        SetKind((short)2155);
    }

    internal void WriteRecord(BoxEntity box)
    {
        string text = box.qdh();
        if (text == null)
        {
            text = string.Empty;
        }
        // The 255-character cap keeps the count within the single byte at offset 14 and keeps the
        // size at most 17 + 510 = 527.
        if (text.Length > 255)
        {
            text = text.Substring(0, 255);
        }

        // A payload that holds characters is 17 bytes plus two per character. Comma, semicolon and
        // period are written with a trailing space (two characters, 21 bytes), space and new line
        // as one character (19 bytes), and custom text by its own length. With no characters the
        // size is 16.
        switch (box.qde())
        {
            case ValueKind.None:
                SetSize((short)16);
                break;
            case ValueKind.Comma:
            case ValueKind.Semicolon:
            case ValueKind.Period:
                SetSize((short)21);
                break;
            case ValueKind.Space:
            case ValueKind.NewLine:
                SetSize((short)19);
                break;
            case ValueKind.Custom:
                if (text.Length == 0)
                {
                    SetSize((short)16);
                }
                else
                {
                    SetSize((short)(17 + text.Length * 2));
                }
                break;
        }

        payload = new byte[GetSize()];
        // Bytes 0 and 1 hold the kind in little-endian order: 8 * 256 + 107 = 2155.
        payload[0] = 107;
        payload[1] = 8;
        payload[12] = 0;
        if (box.qcr())
        {
            payload[12] |= 1;
        }
        if (box.qcq())
        {
            payload[12] |= 2;
        }
        if (box.qcm())
        {
            payload[12] |= 4;
        }
        if (box.qco())
        {
            payload[12] |= 8;
        }
        if (box.qcp())
        {
            payload[12] |= 16;
        }

        // Returns here with no text part when there is no delimiter kind, or a custom one with no text.
        if (box.qde() == ValueKind.None || (box.qde() == ValueKind.Custom && text.Length == 0))
        {
            return;
        }

        payload[16] = 1;
        switch (box.qde())
        {
            case ValueKind.Comma:
                payload[14] = 2;
                payload[17] = 44;
                payload[19] = 32;
                return;
            case ValueKind.Period:
                payload[14] = 2;
                payload[17] = 46;
                payload[19] = 32;
                return;
            case ValueKind.Semicolon:
                payload[14] = 2;
                payload[17] = 59;
                payload[19] = 32;
                return;
            case ValueKind.NewLine:
                payload[14] = 1;
                payload[17] = 10;
                return;
            case ValueKind.Space:
                payload[14] = 1;
                payload[17] = 32;
                return;
            case ValueKind.Custom:
                payload[14] = (byte)text.Length;
                int offset = 17;
                // Custom text "ab" gives a count of 2 and bytes 17 to 20 of 97, 0, 98, 0, which
                // exactly fills the 21-byte payload sized earlier. Each character's low byte comes
                // first.
                for (int i = 0; i < text.Length; i++)
                {
                    payload[offset] = (byte)text[i];
                    payload[offset + 1] = (byte)(text[i] >> 8);
                    offset += 2;
                }
                return;
            default:
                return;
        }
    }
}
