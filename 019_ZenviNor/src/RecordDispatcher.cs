/// <summary>
/// Handles operator labels. SetLabel matches each label against a fixed sequence of resource
/// strings and calls the matching reader. Each reader pops its operands from GetTextures() (last
/// pushed first) and stores them into the shared settings object. When writeOperators is on,
/// several readers also re-encode their value shifted by a field of the current header, append it
/// with operator bytes to the memory stream and set isEmpty. The header must therefore be set with
/// SetCurrentHeader before those labels arrive.
/// </summary>
internal sealed class RecordDispatcher : SlotForwarder, IStreamSource {
    /// <summary>
    /// Receives the re-encoded operands and operator bytes in the order labels are handled; exposed
    /// as the live stream by GetMemoryStream.
    /// </summary>
    private System.IO.MemoryStream stream;
    private System.Collections.ArrayList items;
    /// <summary>
    /// Set to true each time a reader writes to the stream; nothing in this class sets it back to
    /// false.
    /// </summary>
    private bool isEmpty;
    /// <summary>
    /// Turns on re-encoding into the stream; with it off, readers only update settings.
    /// </summary>
    private bool writeOperators;
    /// <summary>
    /// Supplies the shifts RowStart, ColumnStart, Band, Height, Width and Level added before
    /// encoding.
    /// </summary>
    private PrecinctRecord currentHeader;
    private RenderSettings3 settings;
    public RecordDispatcher(ISceneContext context, RenderSettings3 settings, bool writeOperators) : base(context) {
        this.settings = settings;
        stream = new System.IO.MemoryStream();
        items = new System.Collections.ArrayList();
        this.writeOperators = writeOperators;
    }
    /// <summary>
    /// Labels are compared in order with string equality, and the first match wins. An unmatched
    /// label calls nothing and pops no operands.
    /// </summary>
    public override void SetLabel(string label) {
        if (label == ResourceStrings2.GetString(-923391652)) {
            ReadHeaderOffset();
        } else if (label == ResourceStrings2.GetString(-923451152)) {
            ReadFooterOffset();
        } else if (label == ResourceStrings2.GetString(-923451197)) {
            ReadTableOffset();
        } else if (label == ResourceStrings2.GetString(-923451180)) {
            ReadDirectoryOffset();
        } else if (label == ResourceStrings2.GetString(-923451229)) {
            ReadIndexOffset();
        } else if (label == ResourceStrings2.GetString(-923451607)) {
            ReadColorRgba();
        } else if (label == ResourceStrings2.GetString(-923451590)) {
            ReadTimestamp();
        } else if (label == ResourceStrings2.GetString(-923451637)) {
            ReadDoubleArray();
        } else if (label == ResourceStrings2.GetString(-923531299)) {
            ReadPayloadLengthA();
        } else if (label == ResourceStrings2.GetString(-923356813)) {
            ReadPayloadLengthB();
        } else if (label == ResourceStrings2.GetString(-923444980)) {
            ReadPayloadLengthC();
        } else if (label == ResourceStrings2.GetString(-923444966)) {
            ReadPayloadWithTag();
        } else if (label == ResourceStrings2.GetString(-923717823)) {
            ReadFlagsOffset();
        } else if (label == ResourceStrings2.GetString(-923451260)) {
            ReadBooleanFlag();
        } else if (label == ResourceStrings2.GetString(-923451210)) {
            ReadLongValueA();
        } else if (label == ResourceStrings2.GetString(-923451247)) {
            ReadLongValueB();
        } else if (label == ResourceStrings2.GetString(-923451287)) {
            ReadLongValueC();
        } else if (label == ResourceStrings2.GetString(-923444870)) {
            ReadIntValueA();
        } else if (label == ResourceStrings2.GetString(-923717807)) {
            ReadIntValueB();
        } else if (label == ResourceStrings2.GetString(-923451502)) {
            ReadPointArray();
        } else if (label == ResourceStrings2.GetString(-923444918)) {
            ReadLongValueD();
        } else if (label == ResourceStrings2.GetString(-923717844)) {
            ReadFlagsOffsetAlt();
        } else if (label == ResourceStrings2.GetString(-923717832)) {
            ReadSizeA();
        } else if (label == ResourceStrings2.GetString(-923717865)) {
            ReadSizeB();
        } else if (label == ResourceStrings2.GetString(-923721500)) {
            ReadNoOp();
        } else if (label == ResourceStrings2.GetString(-923721488)) {
            ReadThreeSizes();
        } else if (label == ResourceStrings2.GetString(-923721530)) {
            ReadLongValueE();
        } else if (label == ResourceStrings2.GetString(-923721519)) {
            ReadLongValueF();
        } else if (label == ResourceStrings2.GetString(-923721557)) {
            ReadLongValueG();
        } else if (label == ResourceStrings2.GetString(-923721543)) {
            ReadLongValueH();
        } else if (label == ResourceStrings2.GetString(-923721590)) {
            ReadLongValueI();
        } else if (label == ResourceStrings2.GetString(-923721572)) {
            ReadPayloadWithOpcodes();
        } else if (label == ResourceStrings2.GetString(-923721618)) {
            ReadPayloadWithOpcodesAlt();
        } else if (label == ResourceStrings2.GetString(-923451551)) {
            ReadSizeC();
        }
    }
    /// <summary>
    /// Each single-value reader pops one number and casts it; casting from double truncates toward
    /// zero, e.g. 12.9 becomes 12.
    /// </summary>
    public void ReadHeaderOffset() {
        double value = GetTextures().PopNumber();
        settings.Precision = (uint)value;
    }
    public void ReadFooterOffset() {
        double value = GetTextures().PopNumber();
        settings.Spacing = (uint)value;
    }
    public void ReadTableOffset() {
        double value = GetTextures().PopNumber();
        settings.StepCount = (uint)value;
    }
    public void ReadDirectoryOffset() {
        double value = GetTextures().PopNumber();
        settings.Depth = (uint)value;
    }
    public void ReadIndexOffset() {
        double value = GetTextures().PopNumber();
        settings.Quality = (uint)value;
    }
    /// <summary>
    /// Operands are popped top-first, so they must be pushed as x, y, z, w; e.g. pushes 1 2 3 4
    /// give Bounds (1,2,3,4).
    /// </summary>
    public void ReadColorRgba() {
        double w = GetTextures().PopNumber();
        double z = GetTextures().PopNumber();
        double y = GetTextures().PopNumber();
        double x = GetTextures().PopNumber();
        settings.Bounds = new Vector42(x, y, z, w);
    }
    public void ReadTimestamp() {
        double value = GetTextures().PopNumber();
        settings.Tolerance = (long)value;
    }
    /// <summary>
    /// The count is on top of the stack, with the values beneath it. Reverse restores push order;
    /// e.g. pushes 5 6 7 then 3 give [5,6,7], and a count of 0 gives an empty array.
    /// </summary>
    public void ReadDoubleArray() {
        int count = GetTextures().PopInteger();
        System.Collections.Generic.List<double> values = new System.Collections.Generic.List<double>();
        for (int index = 0; index < count; index++) {
            values.Add(GetTextures().PopNumber());
        }
        values.Reverse();
        settings.Coefficients = values.ToArray();
    }
    /// <summary>
    /// Settings keep the unshifted value. Only the stream gets the value plus RowStart: e.g. value
    /// 100 with RowStart 20 writes the encoding of 120 followed by byte 15.
    /// </summary>
    public void ReadPayloadLengthA() {
        double value = GetTextures().PopNumber();
        settings.OffsetB = (long)value;
        if (writeOperators) {
            byte[] encoded = DictionaryOperandReader.EncodeInteger((int)value + GetCurrentHeader().RowStart);
            GetMemoryStream().Write(encoded, 0, encoded.Length);
            GetMemoryStream().WriteByte((byte)15);
            SetIsEmpty(true);
        }
    }
    /// <summary>
    /// Same as above but shifted by ColumnStart and closed with byte 16.
    /// </summary>
    public void ReadPayloadLengthB() {
        double value = GetTextures().PopNumber();
        settings.OffsetC = (long)value;
        if (writeOperators) {
            byte[] encoded = DictionaryOperandReader.EncodeInteger((int)value + GetCurrentHeader().ColumnStart);
            GetMemoryStream().Write(encoded, 0, encoded.Length);
            GetMemoryStream().WriteByte((byte)16);
            SetIsEmpty(true);
        }
    }
    /// <summary>
    /// Shifted by Band and closed with operator byte 17.
    /// </summary>
    public void ReadPayloadLengthC() {
        double value = GetTextures().PopNumber();
        settings.StartTime = (long)value;
        if (writeOperators) {
            byte[] encoded = DictionaryOperandReader.EncodeInteger((int)value + GetCurrentHeader().Band);
            GetMemoryStream().Write(encoded, 0, encoded.Length);
            GetMemoryStream().WriteByte((byte)17);
            SetIsEmpty(true);
        }
    }
    /// <summary>
    /// Two operands: size is on top of the stack, offset below it. Only size is shifted by Height
    /// and written, with operator byte 18.
    /// </summary>
    public void ReadPayloadWithTag() {
        double size = GetTextures().PopNumber();
        double offset = GetTextures().PopNumber();
        settings.EndTime = (long)offset;
        settings.Duration = (uint)size;
        if (writeOperators) {
            byte[] encoded = DictionaryOperandReader.EncodeInteger((int)size + GetCurrentHeader().Height);
            GetMemoryStream().Write(encoded, 0, encoded.Length);
            GetMemoryStream().WriteByte((byte)18);
            SetIsEmpty(true);
        }
    }
    /// <summary>
    /// Both this reader and ReadFlagsOffsetAlt assign MinSteps, so whichever label arrives last
    /// wins.
    /// </summary>
    public void ReadFlagsOffset() {
        double value = GetTextures().PopNumber();
        settings.MinSteps = (uint)value;
    }
    /// <summary>
    /// Convert.ToBoolean on a double gives false only for 0; e.g. 0.5 gives true.
    /// </summary>
    public void ReadBooleanFlag() {
        double value = GetTextures().PopNumber();
        settings.IsSmooth = System.Convert.ToBoolean(value);
    }
    public void ReadLongValueA() {
        double value = GetTextures().PopNumber();
        settings.Timestamp = (long)value;
    }
    public void ReadLongValueB() {
        double value = GetTextures().PopNumber();
        settings.Bias = (long)value;
    }
    public void ReadLongValueC() {
        double value = GetTextures().PopNumber();
        settings.Scale = (long)value;
    }
    public void ReadIntValueA() {
        double value = GetTextures().PopNumber();
        settings.Mode = (int)value;
    }
    public void ReadIntValueB() {
        double value = GetTextures().PopNumber();
        settings.Order = (int)value;
    }
    /// <summary>
    /// Six operands are popped top-first, so m0 is the first one pushed and the array keeps push
    /// order.
    /// </summary>
    public void ReadPointArray() {
        double m5 = GetTextures().PopNumber();
        double m4 = GetTextures().PopNumber();
        double m3 = GetTextures().PopNumber();
        double m2 = GetTextures().PopNumber();
        double m1 = GetTextures().PopNumber();
        double m0 = GetTextures().PopNumber();
        settings.Transform = new AffineMatrix(new double[]{m0, m1, m2, m3, m4, m5});
    }
    public void ReadLongValueD() {
        double value = GetTextures().PopNumber();
        settings.OffsetA = (long)value;
    }
    public void ReadFlagsOffsetAlt() {
        double value = GetTextures().PopNumber();
        settings.MinSteps = (uint)value;
    }
    public void ReadSizeA() {
        double value = GetTextures().PopNumber();
        settings.Handle = (uint)value;
    }
    public void ReadSizeB() {
        double value = GetTextures().PopNumber();
        settings.ColorIndex = (uint)value;
    }
    /// <summary>
    /// Recognized label that consumes no operands and changes no setting.
    /// </summary>
    public void ReadNoOp() {
    }
    /// <summary>
    /// Operands are pushed as layer, style, limit. ShowGrid is turned on whatever their values are.
    /// </summary>
    public void ReadThreeSizes() {
        double limit = GetTextures().PopNumber();
        double style = GetTextures().PopNumber();
        double layer = GetTextures().PopNumber();
        settings.Layer = (uint)layer;
        settings.Style = (uint)style;
        settings.Limit = (uint)limit;
        settings.ShowGrid = true;
    }
    public void ReadLongValueE() {
        double value = GetTextures().PopNumber();
        settings.RangeMin = (long)value;
    }
    public void ReadLongValueF() {
        double value = GetTextures().PopNumber();
        settings.RangeMax = (long)value;
    }
    public void ReadLongValueG() {
        double value = GetTextures().PopNumber();
        settings.Elevation = (long)value;
    }
    public void ReadLongValueH() {
        double value = GetTextures().PopNumber();
        settings.Seed = (long)value;
    }
    public void ReadLongValueI() {
        double value = GetTextures().PopNumber();
        settings.ValueA = (long)value;
    }
    /// <summary>
    /// Shifted by Width and closed with the two-byte operator 12 36; e.g. value 5 with Width 10
    /// writes the encoding of 15, then 12, then 36.
    /// </summary>
    public void ReadPayloadWithOpcodes() {
        double value = GetTextures().PopNumber();
        settings.ValueB = (long)value;
        if (writeOperators) {
            byte[] encoded = DictionaryOperandReader.EncodeInteger((int)value + GetCurrentHeader().Width);
            GetMemoryStream().Write(encoded, 0, encoded.Length);
            GetMemoryStream().WriteByte((byte)12);
            GetMemoryStream().WriteByte((byte)36);
            SetIsEmpty(true);
        }
    }
    /// <summary>
    /// Same as above but shifted by Level, with the two-byte operator 12 37.
    /// </summary>
    public void ReadPayloadWithOpcodesAlt() {
        double value = GetTextures().PopNumber();
        settings.ValueC = (long)value;
        if (writeOperators) {
            byte[] encoded = DictionaryOperandReader.EncodeInteger((int)value + GetCurrentHeader().Level);
            GetMemoryStream().Write(encoded, 0, encoded.Length);
            GetMemoryStream().WriteByte((byte)12);
            GetMemoryStream().WriteByte((byte)37);
            SetIsEmpty(true);
        }
    }
    public void ReadSizeC() {
        double value = GetTextures().PopNumber();
        settings.Version = (uint)value;
    }
    public System.IO.MemoryStream GetMemoryStream() {
        return stream;
    }
    public System.Collections.ArrayList GetItems() {
        return items;
    }
    public bool GetIsEmpty() {
        return isEmpty;
    }
    public void SetIsEmpty(bool value) {
        isEmpty = value;
    }
    /// <summary>
    /// Read by every stream-writing reader when writeOperators is on, so SetCurrentHeader must be
    /// called before those labels are handled.
    /// </summary>
    public PrecinctRecord GetCurrentHeader() {
        return currentHeader;
    }
    public void SetCurrentHeader(PrecinctRecord header) {
        currentHeader = header;
    }
}
