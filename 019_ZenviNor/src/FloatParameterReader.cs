/*
 * Wraps the tag in a SetPageTransformRecord and always returns true.
 */
using System.IO;

internal sealed class FloatParameterReader
	: StreamHeaderCodec 
{
    #region Overrides of EntityHandler

    internal override bool ReadInto(ref PacketHeader3 tag, Stream stream)
    {
        var ocstag = new SetPageTransformRecord(tag);
        var reader = new BinaryReader(stream);
        // A scale float is read only when Offset is positive; otherwise no bytes are consumed from
        // the stream.
        if (ocstag.Offset() > 0)
        {
            ocstag.WriteScale(reader.ReadSingle());
        }

        tag = ocstag;

        return true;
    }

    #endregion
}
