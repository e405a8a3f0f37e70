/*
 * Represents a fixed 20-byte record holding three scaled colour coordinates plus transparency and
 * visibility, decoded big-endian from raw bytes. Only version 7 content is decoded. For other
 * versions the object keeps the raw bytes, its X, Y and Z accessors throw through EnsureParsed,
 * and WriteBody defers to the base class. EntityColor and SetEntityColor convert between the
 * stored hundredths of Lab values and RGB. They go through the ColorConverter2 intermediate space
 * under a D50 white point.
 */
using System;

[StringValue]
internal sealed class CalibrationRecord : ColoredObjectBase {
    private short x;
    private short y;
    private short z;
    private short reserved;
    private bool isParsed;
    private short version;

    /// <summary>
    /// A fresh record starts from 20 zero bytes with version 7 and counts as parsed, so every field
    /// reads as zero until set.
    /// </summary>
    public CalibrationRecord() {
        SetData(new byte[20]);
        SetVersion(7);
        isParsed = true;
    }

    public CalibrationRecord(byte[] data) {
        // Exactly 20 bytes are required. The version sits at offset 2, and the three coordinates
        // and the reserved value sit at offsets 4, 6, 8 and 10 as 16-bit values. Transparency and
        // visibility sit at offsets 12 and 16 as 32-bit values, all big-endian. Offsets 0 and 1
        // are not read.
        if (data.Length != 20) {
            throw new FormatException(ResourceStrings2.GetString(-923666965) + base.GetType()?.ToString() + ResourceStrings2.GetString(-923787673));
        }

        isParsed = false;
        SetData(data);
        SetVersion(BigEndianConverter.ReadInt16BigEndian(GetData(), 2));

        if (Version() != 7) {
            SetData(data);
            return;
        }

        x = BigEndianConverter.ReadInt16BigEndian(GetData(), 4);
        y = BigEndianConverter.ReadInt16BigEndian(GetData(), 6);
        z = BigEndianConverter.ReadInt16BigEndian(GetData(), 8);
        reserved = BigEndianConverter.ReadInt16BigEndian(GetData(), 10);
        SetTransparency(BigEndianConverter.ReadInt32BigEndian(GetData(), 12));
        // Any non-zero 32-bit value at offset 16 counts as visible.
        SetVisible(Convert.ToBoolean(BigEndianConverter.ReadInt32BigEndian(GetData(), 16)));
        isParsed = true;
    }

    public short Version() {
        return version;
    }

    private void SetVersion(short value) {
        version = value;
    }

    public short X() {
        EnsureParsed();
        return x;
    }

    public void SetX(short value) {
        EnsureParsed();

        // X is lightness in hundredths, so 0 to 10000 spans 0.0 to 100.0 once EntityColor divides
        // by 100.
        if (value < 0 || value > 10000) {
            throw new FormatException(ResourceStrings2.GetString(-923787660));
        }

        x = value;
    }

    public short Y() {
        EnsureParsed();
        return y;
    }

    public void SetY(short value) {
        EnsureParsed();

        // Y and Z hold the a and b channels in hundredths, limited to -128.00 through 127.00.
        if (value < -12800 || value > 12700) {
            throw new FormatException(ResourceStrings2.GetString(-923787739));
        }

        y = value;
    }

    public short Z() {
        EnsureParsed();
        return z;
    }

    public void SetZ(short value) {
        EnsureParsed();

        if (value < -12800 || value > 12700) {
            throw new FormatException(ResourceStrings2.GetString(-923787759));
        }

        z = value;
    }

    public override short LineWeight() {
        return 2;
    }

    internal override void SetLineWeight(short value) {
        throw new NotImplementedException();
    }

    public override int GetSize() {
        return 1885890156;
    }

    public override int GetFlags() {
        return 4;
    }

    public override int GetCrc() {
        return 20;
    }

    public override ZenviNor.Color EntityColor() {
        // Stored hundredths are scaled back, for example X 5000 becomes L 50.0. The int casts
        // truncate the RGB doubles rather than rounding them.
        ColorConverter2.LabToPelvilia(X() / 100d, Y() / 100d, Z() / 100d, out var pelviliaX, out var pelviliaY, out var pelviliaZ, WhitePointIlluminant.D50);
        ColorConverter2.PelviliaToRgb(pelviliaX, pelviliaY, pelviliaZ, out var r, out var g, out var b, WhitePointIlluminant.D50);
        return ZenviNor.Color.FromArgb((int)r, (int)g, (int)b);
    }

    /// <summary>
    /// Assigns the fields directly, bypassing the setters' range checks. Each channel is multiplied
    /// by 100 and rounded with Math.Round's default to-even rule, so L 53.237 becomes 5324.
    /// </summary>
    public override void SetEntityColor(ZenviNor.Color color) {
        ColorConverter2.RgbToPelvilia(color.R, color.G, color.B, out var pelviliaX, out var pelviliaY, out var pelviliaZ, WhitePointIlluminant.D50);
        double lightness, labA, labB;
        ColorConverter2.PelviliaToLab(pelviliaX, pelviliaY, pelviliaZ, out lightness, out labA, out labB, WhitePointIlluminant.D50);
        x = (short)Math.Round(lightness * 100.0);
        y = (short)Math.Round(labA * 100.0);
        z = (short)Math.Round(labB * 100.0);
    }

    public override void WriteBody(ZenviNor.StreamContainer stream, int size) {
        // A parsed record is rebuilt from its fields. Line weight 2 takes the first two bytes,
        // followed by version, coordinates, reserved, transparency and one visibility byte.
        // PadStream receives the position where this body began. Unparsed records go to the base
        // writer with the given size.
        if (isParsed) {
            WriteOwnHeader(stream);
            long position = stream.Position;
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(LineWeight()));
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(Version()));
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(x));
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(y));
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(z));
            stream.Write(BigEndianConverter.Int16ToBigEndianBytes(reserved));
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetTransparency()));
            byte[] buffer = new byte[1]
            {
                Convert.ToByte(IsVisible())
            };
            stream.Write(buffer);
            StreamPaddingHelper.PadStream(stream, position);
        } else {
            base.WriteBody(stream, size);
        }
    }

    /// <summary>
    /// Guards the coordinate getters and setters so that records of other versions cannot be read
    /// or edited field by field.
    /// </summary>
    private void EnsureParsed() {
        if (!isParsed) {
            throw new NotImplementedException(ResourceStrings2.GetString(-923787315));
        }
    }
}
