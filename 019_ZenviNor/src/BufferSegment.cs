/// <summary>
/// Refers to the part of a parse buffer that holds the data of an entity,
/// together with the decoder used and the attribute being parsed.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class BufferSegment
{
    // A buffer of values containing the data record as parsed from the data array
    private byte[] data;
    // the position in the buffer where the data of this entity starts
    private int offset;
    // the decoder that was used when parsing took place
    private CompressionMode2 decoder;
    // number of the attribute in the entity in the step notation
    private int attributeNumber;
    // additional flags of this segment
    private int flags;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="data">The data structure in which the strings used to parse this entity are stored</param>
    /// <param name="initPos">The index position in the buffer where literals start</param>
    /// <param name="parser">The decoder that was used to parse this entity</param>
    /// <param name="attrNumber">The index of the attribute this parse refers to</param>
    public BufferSegment(byte[] data, int initPos, CompressionMode2 parser, int attrNumber)
    {
        // A new segment always starts with flags set to 4, before any call to SetFlags.
        flags = 4;
        // The array is stored by reference. Changes made through any other holder of the array
        // show up here.
        this.data = data;
        offset = initPos;
        decoder = parser;
        attributeNumber = attrNumber;
    }

    /// <summary>
    /// The buffer of values containing the data records of this entity
    /// </summary>
    public byte[] GetData()
    {
        // Returns the same array instance, not a copy.
        return data;
    }

    public void SetData(byte[] buffer)
    {
        this.data = buffer;
    }

    /// <summary>
    /// The index position in the buffer where parsed data for this entity starts
    /// </summary>
    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int v)
    {
        offset = v;
    }

    /// <summary>
    /// The decoder that was used for the entity which initiated this segment.
    /// </summary>
    public CompressionMode2 GetDecoder()
    {
        return decoder;
    }

    public void SetDecoder(CompressionMode2 v)
    {
        decoder = v;
    }

    /// <summary>
    /// The attribute number that is being parsed in the calling entity
    /// </summary>
    public int GetLength()
    {
        // Despite its name, this returns the attribute number given to the constructor or to
        // SetLength.
        return attributeNumber;
    }

    public void SetLength(int v)
    {
        // Stores the attribute number that GetLength returns.
        attributeNumber = v;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int v)
    {
        flags = v;
    }
}
