using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Objects converter for <c>WmfIntersectClipRect</c>.
/// </summary>
internal sealed class WmfIntersectClipRectHandler : WmfRecordHandler
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WmfIntersectClipRectHandler"/> class.
    /// </summary>
    public WmfIntersectClipRectHandler()
    {
    }

    /// <summary>
    /// Reads the specified WMF <strong>META_INTERSECTCLIPRECT</strong> object.
    /// </summary>
    /// <param name="wmfObject">The WMF object.</param>
    /// <param name="reader">WMF Binary Reader.</param>
    /// <param name="record">Instance owner for objects.</param>
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        var clipRect = wmfObject as WmfIntersectClipRect;
        if (clipRect == null)
        {
            throw new System.ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        // The record stores the fields in the order bottom, right, top, left, so this read order
        // has to match the file layout exactly.
        short bottom = reader.ReadInt16();
        short right = reader.ReadInt16();
        short top = reader.ReadInt16();
        short left = reader.ReadInt16();
        // Edges are turned into width and height, for example left 10 and right 50 give a width of
        // 40. Reversed edges produce a negative size.
        int width = right - left;
        int height = bottom - top;
        clipRect.Rectangle = new Rectangle(left, top, width, height);
    }

    /// <summary>
    /// Writes the specified WMF <strong>META_INTERSECTCLIPRECT</strong> object.
    /// </summary>
    /// <param name="wmfObject">The WMF object.</param>
    /// <param name="writer">The WMF writer.</param>
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        var clipRect = wmfObject as WmfIntersectClipRect;
        if (clipRect == null)
        {
            throw new System.ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }

        // The writer is given the rectangle as a whole, so the edge order on write is decided by
        // the writer, not by this method.
        writer.cjha(clipRect.Rectangle);
    }
}
