using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Reads and writes the WMF record that sets the text foreground color.
/// </summary>
internal sealed class WmfSetTextColorHandler : WmfRecordHandler2
{
    /// <summary>
    /// Reads the text color record.
    /// </summary>
    /// <param name="wmfObject">The WMF object</param>
    /// <param name="reader">The stream</param>
    /// <param name="record">The WMF record</param>
    public override void ReadRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        if (!(wmfObject is WmfSetTextColor objectToChange))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }

        objectToChange.ColorRef = reader.ReadColor(out byte extendedByte);
        objectToChange.ExtendedByte = extendedByte;
    }
    /// <summary>
    /// Writes the text color record.
    /// </summary>
    /// <param name="wmfObject">The WMF object</param>
    /// <param name="writer">The writer</param>
    public override void Render(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        if (!(wmfObject is WmfSetTextColor value))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }

        writer.WriteColorRefWithFlags(value.ColorRef, value.ExtendedByte);
    }
}
