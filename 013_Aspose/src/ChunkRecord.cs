using System;
using System.Text;

/// <summary>
/// Holds one text chunk: the raw contents split into a keyword and text using lengths set
/// beforehand.
/// </summary>
internal sealed class ChunkRecord : ItemBase
{
    /// <summary>
    /// Length in bytes of tEXt block contents including keyword as well.
    /// </summary>
    private uint length;

    /// <summary>
    /// Length in bytes of keyword in tEXt block.
    /// </summary>
    private uint keywordLength;

    /// <summary>
    /// The text length.
    /// </summary>
    private uint textLength;

    /// <summary>
    /// The raw block contents.
    /// </summary>
    private byte[] rawData;

    /// <summary>
    /// The keyword.
    /// </summary>
    private string keyword;

    /// <summary>
    /// The text.
    /// </summary>
    private byte[] text;

    /// <summary>
    /// The TEXT block contents.
    /// </summary>
    internal ChunkRecord(FileHeader3 buffers)
        : base(buffers)
    {
    }

    /// <summary>
    /// Gets or sets the length.
    /// </summary>
    /// <value>The length.</value>
    internal uint GetId()
    {
        return this.length;
    }

    internal void SetId(uint value)
    {
        this.length = value;
    }

    /// <summary>
    /// Gets the length of a keyword.
    /// </summary>
    /// <value>The length of a keyword.</value>
    internal uint GetNameLength()
    {
        return this.keywordLength;
    }

    internal void SetNameLength(uint value)
    {
        this.keywordLength = value;
    }

    /// <summary>
    /// Gets the length of a text.
    /// </summary>
    /// <value>The length of a text.</value>
    internal uint GetDataLength()
    {
        return this.textLength;
    }

    internal void SetDataLength(uint value)
    {
        this.textLength = value;
    }

    /// <summary>
    /// Gets the bytes of a text.
    /// </summary>
    /// <value>The text as bytes.</value>
    internal byte[] GetRawData()
    {
        return this.rawData;
    }

    /// <summary>
    /// Sets the bytes of a text.
    /// </summary>
    /// <param name="text">The bytes of a text.</param>
    internal void LoadRaw(byte[] text)
    {
        // The keyword and text lengths must be set before this call, because they select the
        // slices. The text begins right after the keyword, so any separator byte counts toward one
        // of the two lengths.
        this.rawData = text;
        this.keyword =
            Encoding.ASCII.GetString(this.rawData, 0, (int)this.keywordLength);
        // A copy is made, so the text does not share storage with the raw array.
        var kw = new byte[this.textLength];
        System.Buffer.BlockCopy(
            this.rawData, (int)this.keywordLength, kw, 0, (int)this.textLength);
        this.text = kw;
    }

    /// <summary>
    /// Gets the keyword.
    /// </summary>
    /// <value>The keyword.</value>
    internal string GetName()
    {
        return this.keyword;
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    internal byte[] GetPayload()
    {
        return this.text;
    }

    /// <summary>
    /// Arrays are compared by content here.
    /// </summary>
    protected bool IsEqualTo(ChunkRecord other)
    {
        return base.d((FileHeader3)other) && this.length == other.length
               && this.keywordLength == other.keywordLength
               && this.textLength == other.textLength
               && DrawingHelpers.ArrayEquals<byte>(this.rawData, other.rawData)
               && string.Equals(this.keyword, other.keyword)
               && DrawingHelpers.ArrayEquals<byte>(this.text, other.text);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((ChunkRecord)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int result = base.GetHashCode();
            result = (result * 397) ^ (int)this.length;
            result = (result * 397) ^ (int)this.keywordLength;
            result = (result * 397) ^ (int)this.textLength;
            // The array hashes are content hashes, matching how Equals compares arrays.
            result = (result * 397) ^ ContentHash(this.rawData);
            result = (result * 397) ^ (this.keyword != null ? this.keyword.GetHashCode() : 0);
            result = (result * 397) ^ ContentHash(this.text);
            return result;
        }
    }

    private static int ContentHash(byte[] data)
    {
        if (data == null)
        {
            return 0;
        }

        unchecked
        {
            int h = 17;
            foreach (var b in data)
            {
                h = (h * 31) + b;
            }

            return h;
        }
    }
}
