/*
 * Builds fixed-layout payloads for a PayloadRecord of kind 0x802. Each payload is a 20-byte frame
 * plus an encoded string: the string's character count is stored as 16 bits at offset 0x10 and the
 * encoded text starts at 0x12.
 */
using System;

internal sealed class MessageWriter3 : PayloadRecord
{
    internal MessageWriter3()
    {
        this.SetKind(0x802);
    }

    internal void WriteHeader(Properties properties)
    {
        string str = properties.ayrc;
        // 18 bytes come before the text and 2 after it, so 20 plus the encoded length is exactly
        // enough.
        this.SetSize((short) (20 + StringCodec.afhn(str)));
        this.payload = new byte[this.GetSize()];
        this.payload[0] = 2;
        this.payload[1] = 8;
        // ayrd must be at most 14 bytes long, or it reaches the length field at 0x10.
        Array.Copy(properties.ayrd, 0, this.payload, 2, properties.ayrd.Length);
        Array.Copy(BitConverter.GetBytes((short) str.Length), 0, this.payload, 0x10, 2);
        int index = 0x12;
        if (str.Length > 0)
        {
            index += StringCodec.afho(this.payload, index, str);
        }
        Array.Copy(BitConverter.GetBytes(properties.ayre), 0, this.payload, index, 2);
    }

    internal void WriteBody(string text, bool flag)
    {
        this.SetSize((short) (20 + StringCodec.afhn(text)));
        this.payload = new byte[this.GetSize()];
        this.payload[0] = 2;
        this.payload[1] = 8;
        this.payload[4] = 1;
        this.payload[6] = 1;
        this.payload[12] = 2;
        this.payload[14] = 0x10;
        Array.Copy(BitConverter.GetBytes((short) text.Length), 0, this.payload, 0x10, 2);
        int pos = 0x12;
        pos += StringCodec.afho(this.payload, pos, text);
        // The trailing value inverts flag: true writes 0 and false writes 1.
        Array.Copy(BitConverter.GetBytes((short)(flag ? 0 : 1)), 0, this.payload, pos, 2);
    }
}
