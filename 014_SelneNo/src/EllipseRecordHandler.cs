/*
 * Handles ellipse records: ApplyRectangle fills a WmfEllipse's bounds from the reader, and
 * DrawRectangle writes those bounds out through the writer. Both methods reject any other object
 * type with an ArgumentException built from the handler's type name and the given object's type
 * name.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class EllipseRecordHandler : WmfRecordHandler2
{
    /// <summary>
    /// Applies the record bounds to the ellipse object.
    /// </summary>
    /// <param name="wmfObject">The WMF object.</param>
    /// <param name="wmfGraphics">The WMF reader.</param>
    /// <param name="record">The record.</param>
    public override void ApplyRectangle(WmfObject wmfObject, WmfReader wmfGraphics, WmfRecord record)
    {
        // The type is checked before the cast, so a wrong object gives an ArgumentException rather
        // than an InvalidCastException.
        if (!(wmfObject is WmfEllipse))
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }

        var target = (WmfEllipse)wmfObject;
        target.Rectangle = wmfGraphics.ReadBoundsFromEdges();
    }

    public override void DrawRectangle(WmfObject wmfObject, BinaryStreamWriter wmfPlayer)
    {
        WmfEllipse wmfRect = null;
        if (wmfObject is WmfEllipse)
        {
            wmfRect = (WmfEllipse)wmfObject;
        }

        if (wmfRect == null)
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }

        wmfPlayer.WriteRectangleSwapped(wmfRect.Rectangle);
    }
}
