using System;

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
        // Key and value are written as raw UTF-16 code units in machine byte order, two bytes per
        // char.
        int keyDataLengthBytes = key.Length * sizeof(char);
        int valueDataLengthBytes = value.Length * sizeof(char);
        // Layout: a 4-byte tag, key bytes, one zero separator, then value bytes. Key "ab" and
        // value "c" give 4 + 4 + 1 + 2 = 11 bytes.
        var result = new byte[4 + keyDataLengthBytes + 1 + valueDataLengthBytes];
        
        BigEndianConverter.WriteBytes(0x74455874u, result, 0L);
        int index = 4;

        Buffer.BlockCopy(key.ToCharArray(), 0, result, index, keyDataLengthBytes);
        index += keyDataLengthBytes;

        result[index++] = 0;
        
        Buffer.BlockCopy(value.ToCharArray(), 0, result, index, valueDataLengthBytes);

        return result;
    }
}
