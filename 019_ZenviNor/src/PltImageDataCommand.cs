internal sealed partial class PltImageDataCommand : EntityTemplate {
    internal override string GetFormatName() {
        return ResourceStrings2.GetString(-923455812);
    }
    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.Data;
    }
    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.Square;
    }
    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.V;
    }
    /// <summary>
    /// A null properties argument throws. Settings of another type, or an active index of −1,
    /// return early and leave plotObject null with no message added.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        if (properties == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923455859));
        }
        plotObject = null;
        PltPlotSettings plotSettings = properties as PltPlotSettings;
        if (plotSettings == null) {
            return;
        }
        if (plotSettings.GetActiveIndex() == -1) {
            return;
        }
        int index;
        byte[] data;
        int length = 0;
        // The byte count comes from the scale, truncated toward zero and clamped at 0. E.g. 3.7
        // gives 3 bytes, −2 gives 0, and NaN stays 0.
        if (!double.IsNaN(GetScale())) {
            length = System.Math.Max(0, (int)GetScale());
        }
        data = new byte[length];
        index = 0;
        // Copies ByteValueNode values in order until the buffer is full. Extra objects are
        // ignored, and too few leave trailing zero bytes. A non-ByteValueNode sets a title naming
        // its 1-based position and returns with no message.
        foreach (CacheDescriptorBase item in GetObjects()) {
            index++;
            if (data.Length < index) {
                break;
            }
            ByteValueNode node = item as ByteValueNode;
            if (node == null) {
                ApplyTitle(string.Format(ResourceStrings2.GetString(-923456666), (object)index, (object)item));
                return;
            }
            data[index - 1] = node.GetValue();
        }
        // The plot object is left null; the output is one message holding the bytes and the
        // settings' current position.
        plotSettings.AddMessages(new ProtocolMessage[]{new ProtocolMessage(true, data, plotSettings.GetCurrentPosition())});
    }
    protected override EntityTemplate CreateInstance(double scale, bool flag) {
        return new PltImageDataCommand(scale, flag);
    }
}
