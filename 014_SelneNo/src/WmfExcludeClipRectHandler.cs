using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// WmfExcludeClipRectHandler class.
/// </summary>
internal sealed class WmfExcludeClipRectHandler : WmfRecordHandler2
{
    /// <summary>
    /// Reads the WMF object.
    /// </summary>
    /// <param name="obj">The WMF object.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="record">The record.</param>
    public override void ReadRecord(WmfObject obj, WmfReader reader, WmfRecord record)
    {

        // Only WmfExcludeClipRect is accepted. Any other object throws, with both the handler and
        // object type names in the message.
        if (!(obj is WmfExcludeClipRect excludeClipRect))
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        }            
        // The rectangle is built from its edge values.
        excludeClipRect.Rectangle = reader.ReadBoundsFromEdges();
    }

    /// <summary>
    /// Writes the WMF object.
    /// </summary>
    /// <param name="obj">The WMF object.</param>
    /// <param name="rasterizer">The writer.</param>
    public override void WriteRecord(WmfObject obj, BinaryStreamWriter rasterizer)
    {
        if (!(obj is WmfExcludeClipRect excludeClipRect))
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }            
        // This write is the counterpart of ReadBoundsFromEdges. The two must change together for
        // the record to round-trip.
        rasterizer.WriteRectangleSwapped(excludeClipRect.Rectangle);
    }
}
