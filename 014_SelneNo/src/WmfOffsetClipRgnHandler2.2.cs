using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Represents handler for WMF OffsetClipRgn record.
/// </summary>
internal sealed class WmfOffsetClipRgnHandler2 : WmfRecordHandler
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WmfOffsetClipRgnHandler2"/> class.
    /// </summary>
    public WmfOffsetClipRgnHandler2()
    {
    }

    /// <summary>
    /// Reads the record.
    /// </summary>
    /// <param name="wmfObject">The WMF object.</param>
    /// <param name="args">The reader.</param>
    /// <param name="record">The record.</param>
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader args, WmfRecord record)
    {
        // Both the cast and the type test are needed: the test throws for a wrong type, and the
        // cast result is then used to store the point.
        var clipRegion = wmfObject as WmfOffsetClipRgn;
        if (!(wmfObject is WmfOffsetClipRgn))
        {
            // The message names this handler and the actual object type, so a handler registered
            // for the wrong record kind shows up clearly.
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        // The point is read with Y before X, matching ReadPointYX; writing must keep the same
        // field order.
        clipRegion.Point = args.ReadPointYX();
    }

    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="wmfObject">The WMF object.</param>
    /// <param name="recordData">The writer.</param>
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter recordData)
    {
        // Only WmfOffsetClipRgn objects can be written here; any other type, including a
        // subclass-free mismatch, throws below.
        var clipWmfObject = wmfObject as WmfOffsetClipRgn;
        if (clipWmfObject == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }

        // Writes the offset point stored by ProcessRecord, so a read followed by a write keeps the
        // same offset.
        recordData.cjgx(clipWmfObject.Point);
    }
}
