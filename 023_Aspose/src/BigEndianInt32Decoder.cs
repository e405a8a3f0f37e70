using System.Collections.Generic;

/// <summary>
/// Unpacks 32-bit integer samples read from a byte stream.
/// </summary>
internal sealed class BigEndianInt32Decoder : PackedBitmapReader
{
    #region Fields

    /// <summary>Points to the object that is holding the state of the decompression.</summary>
    private readonly ByteStreamReader reader;

    #endregion

    #region Constructors and Destructors

    /// <summary>Initializes a new instance of the BigEndianInt32Decoder class.</summary>
    /// <param name="d">int d.</param>
    /// <param name="v">int v.</param>
    /// <param name="c">int c.</param>
    /// <param name="region">The region to decode.</param>
    /// <param name="reader">The reader that supplies the bytes.</param>
    public BigEndianInt32Decoder(int d, int v, int c, ImageRegion region, ByteStreamReader reader) : base(d, v, c, region)
    {
        this.reader = reader;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Decodes samples from the encoded data into the target array.
    /// </summary>
    /// <param name="target">An int array that receives the samples.</param>
    /// <param name="position">The index in target at which the next sample is stored; advanced per sample.</param>
    /// <param name="encodedData">The encoded bytes.</param>
    /// <param name="readPosition">The position in the encoded bytes to read from.</param>
    /// <param name="n">int n.</param>
    /// <param name="count">The number of samples to decode.</param>
    protected override void UnpackSamples(object target, ref int position, IList<byte> encodedData, int readPosition, int n, int count)
    {
        int dr;
        int[] values = (int[])target;
        for (dr = 0; dr < count; dr++)
        {
            byte[] p = this.reader.KtiFd(encodedData, ref readPosition);
            // Byte order is rearranged as p[3], p[0], p[1], p[2], from most to least significant;
            // bytes 01 02 03 04, for example, give 0x04010203.
            int k = p[3] << 24;
            // The shifts work on int, so a p[3] of 0x80 or above makes the result negative.
            int m = p[0] << 16;
            int h = p[1] << 8;
            int s = p[2];
            int i = 0 | k | m | h | s;
            // Position advances once per sample, so the caller sees where the next sample goes.
            values[position++] = i;
        }
    }

    /// <summary>
    /// Resets the reader before a row is decoded.
    /// </summary>
    protected override void BeginRow()
    {
        // Reader state must be reset before each row so that leftover bytes from the previous row
        // do not carry into this one.
        this.reader.KtiFd();
    }

    /// <summary>Passes the row bytes to the reader.</summary>
    /// <param name="encodedData">IList&lt; byte&gt; encodedData.</param>
    /// <param name="from">int from.</param>
    /// <param name="width">int width.</param>
    /// <param name="port">int port.</param>
    protected override void UnpackRowBytes(IList<byte> encodedData, int from, int width, int port)
    {
        this.reader.KtiFd(encodedData, from, width, port);
    }

    #endregion
}
