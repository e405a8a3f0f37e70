/*
 * Holds a block's ID, ASCII text, offset and length, all set once by the constructor, plus a
 * payload that stays null until SetPayload is called.
 */
using System;
using System.Text;

internal class DataBlock7
{
    uint id; string text; uint offset; uint length; byte[] payload;
    internal DataBlock7(byte[] data, uint offset, uint length)
    {
        // Requires at least four bytes or BitConverter throws, and the text decodes the whole
        // array, ID bytes included.
        id = BitConverter.ToUInt32(data, 0);
        SetText(Encoding.ASCII.GetString(data));
        SetOffset(offset);
        SetLength(length);
    }
    internal string GetText() { return text; }
    void SetText(string v) { text = v; }
    internal uint GetOffset() { return offset; }
    void SetOffset(uint v) { offset = v; }
    internal uint GetLength() { return length; }
    void SetLength(uint v) { length = v; }
    internal byte[] GetPayload() { return payload; }
    internal void SetPayload(byte[] v) { payload = v; }
    internal virtual void OnReset() { }
}
