using System;
using System.Text;

internal sealed class StringChunk : ChunkBase
{
    private string value;
    private string key;
    
    public StringChunk() : base()
    {
    }

    public string Value()
    {
        return value;
    }

    public void Value(string value)
    {
        this.value = value;
    }

    public string Key()
    {
        return key;
    }

    public void Key(string value)
    {
        key = value;
    }
    
    /// <summary>Returns chunk binary data.</summary>
    /// <returns>Returns chunk binary data.</returns>
    protected override byte[] Serialize()
    {
        // Key and value are written as Latin-1 (ISO-8859-1), one byte per
        // char.
        int keyDataLengthBytes = key.Length;
        int valueDataLengthBytes = value.Length;
        // Layout: a 4-byte tag, key bytes, one zero separator, then value bytes. Key "ab" and
        // value "c" give 4 + 2 + 1 + 1 = 8 bytes.
        var result = new byte[4 + keyDataLengthBytes + 1 + valueDataLengthBytes];
        
        BigEndianConverter.WriteBytes(0x74455874u, result, 0L);
        int index = 4;
        Encoding latin1 = Encoding.GetEncoding(28591);

        latin1.GetBytes(key, 0, key.Length, result, index);
        index += keyDataLengthBytes;

        result[index++] = 0;
        
        latin1.GetBytes(value, 0, value.Length, result, index);

        return result;
    }
}
