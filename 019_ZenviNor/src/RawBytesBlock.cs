using System;
using ZenviNor;

[StringValue]
internal sealed class RawBytesBlock : BinaryRecord
{
    /// <summary>
    /// A source containing data written to the stream
    /// </summary>
    private readonly byte[] data;

    /// <summary>
    /// Initializes a new instance of the <see cref="RawBytesBlock"/> class.
    /// </summary>
    /// <param name="source">The source to be added to stream</param>
    /// <exception cref="ArgumentNullException"><c>source</c> is null.</exception>
    internal RawBytesBlock(byte[] source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923773513));
        }

        this.data = source;
    }

    /// <summary>
    /// Returns the source bytes.
    /// </summary>
    public byte[] GetData()
    {
        return this.data;
    }

    /// <summary>
    /// Gets the length in bytes of the data.
    /// </summary>
    public override int GetBodyLength()
    {
        return this.data.Length;
    }

    /// <summary>
    /// Gets the flags of the block.
    /// </summary>
    public override int GetFlags()
    {
        return 0;
    }

    protected override void WriteBody(StreamContainer container)
    {
        container.Write(this.data);
    }
}
