/*
 * Decodes a raster image record from a WHIP stream into its pixel grid size, two corner points, an
 * optional palette and raw pixel bytes. The record comes in a binary form and a text form.
 * ReadFromRecord picks the branch from the token kind the context reports, and throws on any other
 * kind. Subclasses decide through CheckFormat which format codes they accept. The corners later
 * follow matrix transforms, and they supply the axis-aligned bounds through MinPoint and MaxPoint.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

using System;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;

[ComVisible(false)]
public abstract class DwfWhipImageBase : DwfWhipDrawable
{
    public int Columns { get; internal set; }

    public int Rows { get; internal set; }

    public DwfWhipLogicalPoint MinCorner { get; internal set; }

    public DwfWhipLogicalPoint MaxCorner { get; internal set; }

    public byte[] BinaryData { get; internal set; }

    public int Format { get; set; }

    internal PaletteAttribute DwfWhipColorMap { get; set; }

    protected abstract bool CheckFormat(int formatCode);

    internal override IDwfDrawableVisitor CreateRecordData()
    {
        return new DwfWhipImageConverter();
    }

    internal override void ReadFromRecord(WhipReader context, IWhipDataReader reader)
    {
        base.ReadFromRecord(context, reader);

        // The binary branch does not read Format, so it uses whatever code the object already
        // holds. That code decides whether a palette is present and what CheckFormat checks.
        byte[] buf;
        ObjectKind kind = context.GetTokenKind();
        if (kind == ObjectKind.ExtendedBinary)
        {
            buf = reader.ReadBytes(2);
            Columns = ByteConverter3.ReadVariableInt(buf, true);

            buf = reader.ReadBytes(2);
            Rows = ByteConverter3.ReadVariableInt(buf, true);

            // Both corners are read as 32-bit points and then mapped at once through the reader's
            // transform, which the text branch does not do.
            MinCorner = reader.ReadPoints(1, 32)[0];
            MaxCorner = reader.ReadPoints(1, 32)[0];

            TransformCorners(reader);

            buf = reader.ReadBytes(4);  // unknown DWord
            ByteConverter3.ReadVariableInt(buf, false);

            // read color map for this format
            if (Format == 13 || Format == 2 || Format == 3 || Format == 5)
            {
                DwfWhipColorMap = new PaletteAttribute(0);
                // A palette is read only for the four format codes listed above. For any other
                // code, DwfWhipColorMap keeps its previous value.
                DwfWhipColorMap.ReadPaletteEntries(context, reader, true, false);
            }

            buf = reader.ReadBytes(4);
            int dataLength = ByteConverter3.ReadVariableInt(buf, false);

            // The format is checked only after the data length has been read and before the pixel
            // bytes are consumed. A rejected format therefore throws with the stream positioned
            // just after the length.
            if (!CheckFormat(Format))
            {
                throw new Exception("imgage format code error!");
            }

            BinaryData = reader.ReadBytes(dataLength);

            // The binary record must end with a closing brace byte, or reading fails.
            buf = reader.ReadBytes(1);
            if (Convert.ToChar(buf[0]) != '}')
            {
                throw new Exception("imgage format code error!");
            }
        }
        else if (kind == ObjectKind.ExtendedAscii)
        {
            // In the text form the format arrives as a name of up to 40 characters, and GetFormat
            // turns it into a code.
            string formatStr = reader.ReadString(40, false);
            Format = GetFormat(formatStr);

            // The first id is read and discarded. The next one becomes Columns, and a comma byte
            // must separate it from Rows.
            reader.ReadId();
            Columns = reader.ReadId();

            byte[] result = reader.ReadBytes(1);
            if (Convert.ToChar(result[0]) != ',')
            {
                throw new Exception("imgage format code error!");
            }
            Rows = reader.ReadId();

            MinCorner = reader.ReadPoint();
            MaxCorner = reader.ReadPoint();

            // The palette and the size are read here only to advance the stream. Neither is
            // stored.
            reader.ReadCompressedColorMap();

            result = reader.ReadBytes(1);
            if (Convert.ToChar(result[0]) != '(')
            {
                throw new Exception("imgage format code error!");

            }

            reader.ReadSize();

            int binaryLength = reader.ReadId();
            // A zero or negative length leaves BinaryData as it was, which is null for a freshly
            // read object.
            if (binaryLength > 0)
            {
                BinaryData = reader.ReadBlock(binaryLength);
            }

            context.WriteTo(reader);
        }
        else
        {
            throw new Exception("unknown image substatus!");
        }

        // IsMaterialized is reached only when a branch finishes without throwing.
        IsMaterialized = true;
    }

    private int GetFormat(string formatStr)
    {
        // Names are case-sensitive. "SVG" matches but "svg" throws, and so does any name not
        // listed.
        return formatStr switch
        {
            "color" => 2,
            "png" => 3,
            "jpeg" => 4,
            "exr" => 5,
            "hdr" => 6,
            "timg" => 7,
            "timgmask" => 8,
            "timg555b" => 9,
            "SVG" => 12,
            "image-color" => 13,
            _ => throw new Exception("imgage format code error!"),
        };
    }

    private void TransformCorners(IWhipDataReader reader)
    {
        MinCorner = reader.TransformPoint(MinCorner);
        MaxCorner = reader.TransformPoint(MaxCorner);
    }

    internal override void ApplyTransform(IWhipDataReader reader, Matrix43 cpuTransform)
    {
        base.ApplyTransform(reader, cpuTransform);
        this.TransformPoints(cpuTransform);
    }

    internal override void TransformPoints(Matrix43 cpuTransform)
    {
        base.TransformPoints(cpuTransform);

        // A null matrix leaves the corners untouched.
        if (cpuTransform == null)
        {
            return;
        }

        MinCorner = cpuTransform.Transform(MinCorner);
        MaxCorner = cpuTransform.Transform(MaxCorner);
    }

    protected override void FillClone(DwfWhipDrawable clone)
    {
        base.FillClone(clone);
        if (clone is not DwfWhipImageBase drawable)
        {
            return;
        }

        drawable.Columns = this.Columns;
        drawable.Rows = this.Rows;
        // The corners get new point objects, so transforming the clone does not move the
        // original's corners. A null corner stays unassigned in the clone.
        if (MinCorner != null)
        {
            drawable.MinCorner = new DwfWhipLogicalPoint(MinCorner.X, MinCorner.Y);
        }

        if (MaxCorner != null)
        {
            drawable.MaxCorner = new DwfWhipLogicalPoint(MaxCorner.X, MaxCorner.Y);
        }

        // The pixel array and the palette are shared by reference between the original and the
        // clone.
        drawable.BinaryData = this.BinaryData;
        drawable.Format = this.Format;
        drawable.DwfWhipColorMap = this.DwfWhipColorMap;
    }

    public override Cad3DPoint MaxPoint
    {
        // Each axis is taken separately, so swapped corners still give correct bounds. For
        // example, MinCorner (10,5) and MaxCorner (2,8) give MaxPoint (10,8,0) and MinPoint
        // (2,5,0). Both corners must be set.
        get
        {
            return new Cad3DPoint(Math.Max(MinCorner.X, MaxCorner.X),
                Math.Max(MinCorner.Y, MaxCorner.Y), 0);
        }
    }
    public override Cad3DPoint MinPoint
    {
        get
        {
            return new Cad3DPoint(Math.Min(MinCorner.X, MaxCorner.X),
                Math.Min(MinCorner.Y, MaxCorner.Y), 0);
        }
    }
}
