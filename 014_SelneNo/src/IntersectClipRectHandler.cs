using System;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Represents a wrapper for WMF Rectangle record - META.INTERSECTCLIPRECT.
/// </summary>
internal sealed class IntersectClipRectHandler : WmfRecordHandler2
{
    #region Methods

    /// <summary>
    /// Fills the object from stream.
    /// </summary>
    /// <param name="wmfObject">The wmf object.</param>
    /// <param name="reader">The stream.</param>
    /// <param name="wmfRecord">The wmf record.</param>
    /// <exception cref="ArgumentException">wmfObject</exception>
    public override void ParseRecord(WmfObject wmfObject, WmfReader reader, WmfRecord wmfRecord)
    {
        // Any other record type is rejected with ArgumentException before the stream is read.
        var rectangle = wmfObject as WmfIntersectClipRect;
        if (rectangle == null)
        {
            throw new ArgumentException(GetType().Name + " wrapper is used with incompatible record of type " +
                                        wmfObject.GetType().Name);
        }

        // read rectangle struct parameters
        var bottom = reader.ReadInt16();
        var right = reader.ReadInt16();
        var top = reader.ReadInt16();
        var left = reader.ReadInt16();

        // The record stores its fields in reverse order: bottom, right, top, left. Width and
        // height are derived from them, so left 10 and right 50 give width 40. Nothing rejects
        // right below left, which gives a negative width.
        var width = right - left;
        var height = bottom - top;
        rectangle.Rectangle = new Rectangle(left, top, width, height);
    }

    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="wmfObject">The wmf object.</param>
    /// <param name="writer">The writer.</param>
    /// <exception cref="ArgumentException">wmfObject</exception>
    public override void ApplyRecord(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        var rectangle = wmfObject as WmfIntersectClipRect;
        if (rectangle == null)
        {
            throw new ArgumentException(GetType().Name + " wrapper is used with incompatible record of type " +
                                        wmfObject.GetType().Name);
        }
        // The write order has to mirror ParseRecord's bottom, right, top, left so that a record
        // round-trips.
        writer.WriteRectangleSwapped(rectangle.Rectangle);
    }

    #endregion
}
