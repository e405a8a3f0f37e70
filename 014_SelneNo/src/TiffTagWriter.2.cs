/// <summary>
/// Writes an encoder settings object field by field through the base class's typed writers, keyed
/// by small tag numbers. A field is written only when it differs from a fixed default, such as a
/// non-empty table, a scale other than 0.039625 or a row count other than -1.
/// </summary>
internal sealed class TiffTagWriter : CharStringWriter, ChildSerializerBase
{
    private EncoderSettings2 settings;
    private RenderContext2 context;

    public TiffTagWriter(RenderContext2 a, EncoderSettings2 b, BigEndianWriter c) 
        : base(c) 
    { 
        this.settings = b;
        this.context = a;
    }

    /// <summary>
    /// Some tag numbers recur with different fields: 9 for TableD and scale, 10 for depth and rows,
    /// 11 for step and columns, 19 for offset and the minimum value.
    /// </summary>
    public void WriteTags() {
        EncoderSettings2 systemInfo = this.settings;
        if (systemInfo.GetTableA().Length > 0) {
            WriteDeltaDoubleArray(systemInfo.GetTableA(), (byte)6, false);
        }

        if (systemInfo.GetTableB().Length > 0) {
            WriteDeltaDoubleArray(systemInfo.GetTableB(), (byte)7, false);
        }

        if (systemInfo.GetTableC().Length > 0) {
            WriteDeltaDoubleArray(systemInfo.GetTableC(), (byte)8, false);
        }

        if (systemInfo.GetTableD().Length > 0) {
            WriteDeltaDoubleArray(systemInfo.GetTableD(), (byte)9, false);
        }

        // Exact floating-point comparison: a scale differing from 0.039625 in any bit is written.
        if (systemInfo.GetScale() != 0.039625) {
            WriteDouble(systemInfo.GetScale(), 9, true);
        }

        if (systemInfo.GetDepth() != 7)
        {
            WriteDouble(systemInfo.GetDepth(), 10, true);
        }

        if (systemInfo.GetStep() != 1) {
            WriteDouble(systemInfo.GetStep(), 11, true);
        }

        if (systemInfo.GetRows() != -1) {
            WriteLong(systemInfo.GetRows(), 10, false);
        }

        if (systemInfo.GetColumns() != -1) {
            WriteLong(systemInfo.GetColumns(), 11, false);
        }

        if (systemInfo.GetTableE().Length > 0) {
            WriteDeltaDoubleArray(systemInfo.GetTableE(), (byte)12, true);
        }

        if (systemInfo.GetTableF().Length > 0) {
            WriteDeltaDoubleArray(systemInfo.GetTableF(), (byte)13, true);
        }

        // Enabled is written only when true, so the value written is always true.
        if (systemInfo.GetEnabled()) {
            WriteBool(systemInfo.GetEnabled(), 14, true);
        }

        if (systemInfo.GetThreshold() != 0) {
            WriteLong(systemInfo.GetThreshold(), 17, true);
        }

        if (systemInfo.GetRatio() != 0.060) {
            WriteDouble(systemInfo.GetRatio(), 18, true);
        }

        if (systemInfo.GetOffset() != 0) {
            WriteLong(systemInfo.GetOffset(), 19, true);
        }

        if (systemInfo.GetLimit() != 0) {
            WriteLong(systemInfo.GetLimit(), 20, false);
        }

        if (systemInfo.GetMargin() != 0) {
            WriteLong(systemInfo.GetMargin(), 21, false);
        }

        // The last field depends on the context, not on the settings: a non-null layer map causes
        // the settings' minimum value to be written.
        if (context.GetLayerMap() != null) {
            WriteLong(systemInfo.GetMinimumValue(), 19, false);
        }
    }
}
