using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
///     The META_DIBSTRETCHBLT record is a metafile record that specifies the transfer of a block of pixels according to a raster-operation (ROP) code, possibly with
///     stretching or compression. If the source rectangle is larger or smaller than the destination rectangle, the source bitmap MUST be stretched or compressed first.
/// </summary>
/// <seealso cref="SelneNo.FileFormats.Wmf.Objects.WmfDibStrechBlt">       </seealso>
internal sealed class WmfDibStretchHandler : WmfObjectHandler
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WmfDibStretchHandler"/> class.
    /// </summary>
    public WmfDibStretchHandler()
    {
    }

    /// <summary>
    /// Interpret next segment of file to update WMF context
    /// </summary>
    /// <param name="predefinedObject">Some object optionally needed for record interpreting</param>
    /// <param name="frameChecked">True, if frame sizes were checked</param>
    /// <param name="dataGraphics">Graphics data</param>
    public override void ProcessObject(WmfObject predefinedObject, bool frameChecked, IBorderSettings dataGraphics)
    {
        var record = predefinedObject as WmfDibStrechBlt;
        if (record == null)
        {
            // Only WmfDibStrechBlt records are accepted; any other object fails fast with its type
            // name.
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + predefinedObject.GetType().Name);
        }

        // When frame sizes are being checked, only the destination rectangle is recorded and
        // nothing is drawn.
        if (frameChecked)
        {
            dataGraphics.SetArea(new Rectangle(record.XDest, record.YDest, record.DestWidth, record.DestHeight));
        }
        else
        {
            var srcRect = new System.Drawing.Rectangle(record.XSrc, record.YSrc, record.SrcWidth, record.SrcHeight);
            var dPoint = new System.Drawing.PointF(record.XDest, record.YDest);
            var dsize = new System.Drawing.SizeF(record.DestWidth, record.DestHeight);
            dataGraphics.GetStyle().bpbk(record.SourceBitmap, srcRect, dPoint, dsize, record.RasterOperation);
        }
    }
}
