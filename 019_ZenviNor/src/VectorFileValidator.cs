using System.IO;

internal sealed class VectorFileValidator : BinaryWriterBase2
{
    #region Public methods

    /// <summary>
    /// Writes a lookup table of three-element entries to the stream
    /// </summary>
    /// <param name="stream">stream to write to</param>
    /// <param name="parameters">parameters holding the table</param>
    public override bool Read(Stream stream, StyledElement parameters)
    {
        if (stream == null)
        {
            return false;
        }

        MarkerOneSource options = parameters as MarkerOneSource;
        if (options == null)
        {
            return false;
        }

        if (!this.WriteNode(stream, parameters))
        {
            return false;
        }

        if (!this.WriteByte(stream, 0))
        {
            return false;
        }

        float[] lut = options.Values();

        // The table holds triples; a length of 10 gives count 3 and 3 * 3 != 10, so a partial
        // triple or an empty table is rejected.
        uint count = (uint)(lut.Length / 3);
        if (count == 0 || count * 3 != lut.Length)
        {
            return false;
        }

        // The triple count is written before the raw floats, after the node data and one zero
        // byte.
        return this.WriteUInt32(stream, count) && this.WriteFloatArray(stream, lut);
    }

    #endregion Public methods
}
