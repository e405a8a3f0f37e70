/// <summary>
/// Fixed 20-byte colour record storing three float coordinates, Quality and IsEnabled. It can be
/// parsed from a payload, converted to and from RGB through ColorConverter with a D50 white point,
/// and written back big-endian by ReadFields.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class PelviliaColorRecord : ImageOptionsBase3 {
    private short colorSpaceKind;
    private float x;
    private float y;
    private float z;

    [DefaultConstructor]
    public PelviliaColorRecord() {
        // The default payload is 20 zero bytes, and the coordinate properties stay 0.
        Payload = new byte[20];
    }

    public PelviliaColorRecord(byte[] data) {
        // Any other length throws PsdFormatException2 naming this type.
        if (data.Length != 20) {
            throw new PsdFormatException2(StringTable.GetString(1522723197) + GetType()?.ToString() + StringTable.GetString(1522733089));
        }

        Payload = data;
        // Big-endian layout: X at byte 2, Y at 6, Z at 10, Quality as Int32 at 14, and IsEnabled
        // as Int16 at 18, where nonzero means true. Bytes 0 and 1 are not read.
        X = BigEndianConverter.ReadBigEndianSingle(data, 2);
        Y = BigEndianConverter.ReadBigEndianSingle(data, 6);
        Z = BigEndianConverter.ReadBigEndianSingle(data, 10);
        Quality = BigEndianConverter.ReadBigEndianInt32(data, 14);
        IsEnabled = System.Convert.ToBoolean(BigEndianConverter.ReadBigEndianInt16(Payload, 18));
    }

    [Serialized]
    public short ColorSpaceKind {
        get {
            return colorSpaceKind;
        }

        private set {
            colorSpaceKind = value;
        }
    }

    [Serialized]
    public float X {
        get {
            return x;
        }

        set {
            x = value;
        }
    }

    [Serialized]
    public float Y {
        get {
            return y;
        }

        set {
            y = value;
        }
    }

    [Serialized]
    public float Z {
        get {
            return z;
        }

        set {
            z = value;
        }
    }

    /// <summary>
    /// Always 3; the setter discards assigned values.
    /// </summary>
    public override short Level {
        get {
            return 3;
        }

        internal set {
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion() {
        return 1885890156;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetReserved() {
        return 4;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags() {
        return 20;
    }

    public override SelneNo.Color GetColor() {
        byte red, green, blue;
        // SetColor uses the same D50 white point, so a round trip stays in one reference.
        ColorConverter.PelviliaToRgb(X, Y, Z, out red, out green, out blue, WhitePoint.D50);
        return SelneNo.Color.FromArgb((int)red, (int)green, (int)blue);
    }

    public override void SetColor(SelneNo.Color color) {
        double xValue, yValue, zValue;
        ColorConverter.RgbToPelvilia(color.R, color.G, color.B, out xValue, out yValue, out zValue, WhitePoint.D50);
        // The doubles are narrowed to float, so a round trip can differ slightly from the input
        // colour.
        X = System.Convert.ToSingle(xValue);
        Y = System.Convert.ToSingle(yValue);
        Z = System.Convert.ToSingle(zValue);
    }

    /// <summary>
    /// After the signature come Level as Int16, X, Y and Z as floats, Quality as Int32 and
    /// IsEnabled as one byte, then padding measured from the position after the signature.
    /// </summary>
    public override void ReadFields(SelneNo.StreamContainer stream, int length) {
        WriteSignature(stream);
        long start = stream.Position;
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(Level));
        stream.Write(BigEndianConverter.GetBytesBigEndianSingle(X));
        stream.Write(BigEndianConverter.GetBytesBigEndianSingle(Y));
        stream.Write(BigEndianConverter.GetBytesBigEndianSingle(Z));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Quality));
        byte[] enabled = new byte[]{System.Convert.ToByte(IsEnabled)};
        stream.Write(enabled);
        Alignment.PadToAlignment(stream, start);
    }
}
