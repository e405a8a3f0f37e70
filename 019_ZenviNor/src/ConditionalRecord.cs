/// <summary>
/// A draw operation whose extent depends on the record's raw-data flag. Records with the flag set
/// report an empty rectangle, and all others fall back to the base extent.
/// </summary>
internal sealed class ConditionalRecord : DrawOperation {
    internal override void Execute(RecordBase3 record, RenderBridge bridge, DeviceContext2 context) {
        bool useRawData = ((BitmapHeaderData)record)
            .GetUseRawData();
    }

    internal override IntRectangle GetExtent(RecordBase3 record, RenderBridge bridge, DeviceContext2 context) {
        if (((BitmapHeaderData)record).GetUseRawData()) {
            return IntRectangle.Empty;
        }

        return base.GetExtent(record, bridge, context);
    }
}
