/*
 * Converts Cmx shape specs to and from a binary stream so they can be stored and read back.
 * Serialize writes a presence flag and the runtime type's assembly-qualified name, then hands off
 * to a per-type writer. Deserialize reads the same two headers, resolves the name with
 * Type.GetType and picks the matching reader. Each Write/Read pair must keep the same field order
 * and widths, because the stream carries no field tags. Nested values such as rectangles,
 * matrices, fonts, strings and arrays go through serializers resolved from SerializerRegistry2, so
 * their layout is defined there.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Specifies a serializer for types which are implemented <see cref="ICmxObjectSpec"/> interface.
/// </summary>
internal sealed class CmxSpecSerializer : ISerializer
{
    /// <summary>
    /// Serializes an object using the specified writer.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="writer">The writer.</param>
    /// <exception cref="System.NotSupportedException"></exception>
    public void Serialize(object value, BinaryWriter writer)
    {
        // A single boolean leads every record, so a null value costs one byte and Deserialize can
        // return null without reading a type name.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        var type = value.GetType();
        // The assembly-qualified name is stored so Type.GetType can resolve it on read;
        // Deserialize then compares the result for exact equality with each known spec type.
        writer.Write(type.AssemblyQualifiedName);

        // A value that does not implement ICmxObjectSpec fails this cast with
        // InvalidCastException, after the presence flag and type name have already gone to the
        // stream.
        var spec = (ICmxObjectSpec)value;
        // The arrow test must stay ahead of the path test: an arrow spec is also handled as a path
        // spec, since its writer passes it on to the path writer, so a path test placed first
        // would catch it and ArrowOffset would never be written.
        if (spec is CmxArrowSpec)
        {
            this.Write((CmxArrowSpec)spec, writer);
            return;
        }

        if (spec is CmxEllipseSpec)
        {
            this.Write((CmxEllipseSpec)spec, writer);
            return;
        }

        if (spec is CmxRectangleSpec)
        {
            this.Write((CmxRectangleSpec)spec, writer);
            return;
        }

        if (spec is CmxPathSpec)
        {
            this.Write((CmxPathSpec)spec, writer);
            return;
        }

        if (spec is CmxImageSpec)
        {
            this.Write((CmxImageSpec)spec, writer);
            return;
        }

        if (spec is CmxRasterImage)
        {
            this.Write((CmxRasterImage)spec, writer);
            return;
        }

        if (spec is CmxTextBlockSpec)
        {
            this.Write((CmxTextBlockSpec)spec, writer);
            return;
        }

        // Reached for a spec type with no branch above; the message is formatted with this
        // serializer's type name and the value's type name.
        throw new NotSupportedException(string.Format(StringTable.GetString(1522913031), this.GetType().FullName, type.FullName));
    }

    /// <summary>
    /// Deserializes an object using the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>An object which was read.</returns>
    /// <exception cref="System.NotSupportedException"></exception>
    public object Deserialize(BinaryReader reader)
    {
        var isNotNull = reader.ReadBoolean();
        if (!isNotNull)
        {
            return null;
        }

        var type = Type.GetType(reader.ReadString());
        if (type == typeof(CmxArrowSpec))
        {
            return this.ReadCmxArrowSpec(reader);
        }

        if (type == typeof(CmxEllipseSpec))
        {
            return this.ReadCmxEllipseSpec(reader);
        }

        if (type == typeof(CmxRectangleSpec))
        {
            return this.ReadCmxRectangleSpec(reader);
        }

        if (type == typeof(CmxPathSpec))
        {
            return this.ReadCmxPathSpec(reader);
        }

        if (type == typeof(CmxImageSpec))
        {
            return this.ReadCmxImageSpec(reader);
        }

        if (type == typeof(CmxRasterImage))
        {
            return this.ReadCmxRasterImage(reader);
        }

        if (type == typeof(CmxTextBlockSpec))
        {
            return this.ReadCmxTextBlockSpec(reader);
        }

        // Reached when the stored name resolves to a type that has no reader above.
        throw new NotSupportedException(string.Format(StringTable.GetString(1522913207), this.GetType().FullName, type.FullName));
    }

    /// <summary>
    /// The layout is the offset followed by the path layout, so ReadCmxArrowSpec reads the offset
    /// first and then fills the path points into the same arrow object.
    /// </summary>
    private void Write(CmxArrowSpec value, BinaryWriter writer)
    {
        writer.Write(value.ArrowOffset);

        this.Write((CmxPathSpec)value, writer);
    }

    private CmxArrowSpec ReadCmxArrowSpec(BinaryReader reader)
    {
        var arrowOffset = reader.ReadSingle();

        var value = new CmxArrowSpec { ArrowOffset = arrowOffset };
        // Filling the existing arrow, rather than calling the overload that returns a new
        // instance, keeps the result an arrow spec instead of a plain path spec.
        this.ReadCmxPathSpec(value, reader);

        return value;
    }

    /// <summary>
    /// A null Points array is written as length -1 and an empty one as 0, so the reader can tell
    /// them apart; two points give the int 2 followed by two point records.
    /// </summary>
    private void Write(CmxPathSpec value, BinaryWriter writer)
    {
        if (value.Points == null)
        {
            writer.Write(-1);
            return;
        }

        writer.Write(value.Points.Length);
        for (int i = 0; i < value.Points.Length; i++)
        {
            this.Write(value.Points[i], writer);
        }
    }

    /// <summary>
    /// Builds a fresh path spec and delegates to the overload that fills an existing instance,
    /// which the arrow reader shares.
    /// </summary>
    private CmxPathSpec ReadCmxPathSpec(BinaryReader reader)
    {
        var value = new CmxPathSpec();

        this.ReadCmxPathSpec(value, reader);

        return value;
    }

    private void ReadCmxPathSpec(CmxPathSpec value, BinaryReader reader)
    {
        // A negative length marks a null array; returning here leaves Points as the new instance
        // had it, while a length of 0 yields an empty array.
        int length = reader.ReadInt32();
        if (length < 0)
        {
            return;
        }

        var points = new List<CmxPathPointSpec>(length);
        // The post-decrement runs the loop exactly length times: for length 2 the test sees 2 and
        // then 1, and stops at 0.
        while (length-- > 0)
        {
            points.Add(ReadCmxPathPointSpec(reader));
        }

        value.Points = points.ToArray();
    }

    /// <summary>
    /// Each point carries its own presence flag, so a null entry inside Points comes back as null.
    /// After the flag, the reader expects two 4-byte floats, a 4-byte int for JumpType, a 1-byte
    /// bool and a 4-byte int.
    /// </summary>
    private void Write(CmxPathPointSpec value, BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        writer.Write(value.X);
        writer.Write(value.Y);
        // JumpType is stored as its int value and cast back to PathJumpTypes on read, so changing
        // the enum's numeric values changes what stored data means.
        writer.Write((int)value.JumpType);
        writer.Write(value.IsClosedPath);
        writer.Write(value.BezierOrder);
    }

    private CmxPathPointSpec ReadCmxPathPointSpec(BinaryReader reader)
    {
        var isNotNull = reader.ReadBoolean();
        if (!isNotNull)
        {
            return null;
        }

        var x = reader.ReadSingle();
        var y = reader.ReadSingle();
        var jumpType = (PathJumpTypes)reader.ReadInt32();
        var isClosedPath = reader.ReadBoolean();
        var bezierOrder = reader.ReadInt32();

        return new CmxPathPointSpec
        {
            X = x,
            Y = y,
            JumpType = jumpType,
            IsClosedPath = isClosedPath,
            BezierOrder = bezierOrder,
        };
    }

    /// <summary>
    /// Eight values in the order ReadCmxEllipseSpec expects: seven come back as 4-byte floats and
    /// Pie as a 1-byte bool between Rotation and CenterX. Moving any line here needs the same move
    /// in the reader.
    /// </summary>
    private void Write(CmxEllipseSpec value, BinaryWriter writer)
    {
        writer.Write(value.Angle1);
        writer.Write(value.Angle2);
        writer.Write(value.Rotation);
        writer.Write(value.Pie);
        writer.Write(value.CenterX);
        writer.Write(value.CenterY);
        writer.Write(value.DiameterX);
        writer.Write(value.DiameterY);
    }

    private CmxEllipseSpec ReadCmxEllipseSpec(BinaryReader reader)
    {
        var angle1 = reader.ReadSingle();
        var angle2 = reader.ReadSingle();
        var rotation = reader.ReadSingle();
        var pie = reader.ReadBoolean();
        var centerX = reader.ReadSingle();
        var centerY = reader.ReadSingle();
        var diameterX = reader.ReadSingle();
        var diameterY = reader.ReadSingle();

        return new CmxEllipseSpec
        {
            Angle1 = angle1,
            Angle2 = angle2,
            Rotation = rotation,
            Pie = pie,
            CenterX = centerX,
            CenterY = centerY,
            DiameterX = diameterX,
            DiameterY = diameterY,
        };
    }

    /// <summary>
    /// Six values that the reader takes back as 4-byte floats in this order, 24 bytes with no
    /// header.
    /// </summary>
    private void Write(CmxRectangleSpec value, BinaryWriter writer)
    {
        writer.Write(value.CenterX);
        writer.Write(value.CenterY);
        writer.Write(value.Width);
        writer.Write(value.Height);
        writer.Write(value.Radius);
        writer.Write(value.Angle);
    }

    private CmxRectangleSpec ReadCmxRectangleSpec(BinaryReader reader)
    {
        var centerX = reader.ReadSingle();
        var centerY = reader.ReadSingle();
        var width = reader.ReadSingle();
        var height = reader.ReadSingle();
        var radius = reader.ReadSingle();
        var angle = reader.ReadSingle();

        return new CmxRectangleSpec
        {
            CenterX = centerX,
            CenterY = centerY,
            Width = width,
            Height = height,
            Radius = radius,
            Angle = angle,
        };
    }

    /// <summary>
    /// Each nested part goes to the serializer registered for its type, so its layout and null
    /// handling belong to that serializer; only ImageType is written directly and is read back as a
    /// UInt16.
    /// </summary>
    private void Write(CmxImageSpec value, BinaryWriter writer)
    {
        var rectangleFSerializer = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
        rectangleFSerializer.Serialize(value.BoundBox, writer);
        rectangleFSerializer.Serialize(value.CropBox, writer);

        var matrixSerializer = SerializerRegistry2.ResolveSerializer(typeof(Matrix));
        matrixSerializer.Serialize(value.Matrix, writer);

        writer.Write(value.ImageType);

        var cmxRasterImageArraySerializer = SerializerRegistry2.ResolveSerializer(typeof(CmxRasterImage[]));
        cmxRasterImageArraySerializer.Serialize(value.Images, writer);

        var boolSerializer = SerializerRegistry2.ResolveSerializer(typeof(bool));
        boolSerializer.Serialize(value.NeedRestoreProportions, writer);
    }

    /// <summary>
    /// Parts are read in write order; each cast assumes the registered serializer returns the type
    /// it was resolved for.
    /// </summary>
    private CmxImageSpec ReadCmxImageSpec(BinaryReader reader)
    {
        var rectangleFSerializer = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
        var boundBox = (RectangleF)rectangleFSerializer.Deserialize(reader);
        var cropBox = (RectangleF)rectangleFSerializer.Deserialize(reader);

        var matrixSerializer = SerializerRegistry2.ResolveSerializer(typeof(Matrix));
        var matrix = (Matrix)matrixSerializer.Deserialize(reader);

        var imageType = reader.ReadUInt16();

        var cmxRasterImageArraySerializer = SerializerRegistry2.ResolveSerializer(typeof(CmxRasterImage[]));
        var images = (CmxRasterImage[])cmxRasterImageArraySerializer.Deserialize(reader);

        var boolSerializer = SerializerRegistry2.ResolveSerializer(typeof(bool));
        var needRestoreProportions = (bool)boolSerializer.Deserialize(reader);

        var value = new CmxImageSpec
        {
            BoundBox = boundBox,
            CropBox = cropBox,
            Matrix = matrix,
            ImageType = imageType,
            Images = images,
        };

        value.NeedRestoreProportions = needRestoreProportions;

        return value;
    }

    /// <summary>
    /// The reader takes a fixed header of two UInt16, two UInt32, a bool and five UInt32, 33 bytes,
    /// followed by the palette and the raw bytes through registry serializers.
    /// </summary>
    private void Write(CmxRasterImage value, BinaryWriter writer)
    {
        writer.Write(value.Type);
        writer.Write(value.Compression);
        writer.Write(value.Size);
        writer.Write(value.CompressedSize);
        writer.Write(value.IsMask);
        writer.Write(value.ColorModel);
        writer.Write(value.Width);
        writer.Write(value.Height);
        writer.Write(value.BitsPerPixel);
        writer.Write(value.BytesPerLine);

        var int32ArraySerializer = SerializerRegistry2.ResolveSerializer(typeof(int[]));
        int32ArraySerializer.Serialize(value.ColorPalette, writer);

        var byteArraySerializer = SerializerRegistry2.ResolveSerializer(typeof(byte[]));
        byteArraySerializer.Serialize(value.RawData, writer);
    }

    private CmxRasterImage ReadCmxRasterImage(BinaryReader reader)
    {
        var type = reader.ReadUInt16();
        var compression = reader.ReadUInt16();
        var size = reader.ReadUInt32();
        var compressedSize = reader.ReadUInt32();
        var isMask = reader.ReadBoolean();
        var colorModel = reader.ReadUInt32();
        var width = reader.ReadUInt32();
        var height = reader.ReadUInt32();
        var bitsPerPixel = reader.ReadUInt32();
        var bytesPerLine = reader.ReadUInt32();

        var int32ArraySerializer = SerializerRegistry2.ResolveSerializer(typeof(int[]));
        var colorPalette = (int[])int32ArraySerializer.Deserialize(reader);

        var byteArraySerializer = SerializerRegistry2.ResolveSerializer(typeof(byte[]));
        var rawData = (byte[])byteArraySerializer.Deserialize(reader);

        var value = new CmxRasterImage
        {
            Type = type,
            Compression = compression,
            Size = size,
            CompressedSize = compressedSize,
            IsMask = isMask,
            ColorModel = colorModel,
            Width = width,
            Height = height,
            BitsPerPixel = bitsPerPixel,
            BytesPerLine = bytesPerLine,
            ColorPalette = colorPalette,
            RawData = rawData,
        };
        return value;
    }

    /// <summary>
    /// All five parts go through registry serializers in the order paragraph style, font, matrix,
    /// text, character locations, and ReadCmxTextBlockSpec must read them in that same order.
    /// </summary>
    private void Write(CmxTextBlockSpec value, BinaryWriter writer)
    {
        var paragraphStyleSerializer = SerializerRegistry2.ResolveSerializer(typeof(CmxParagraphStyle));
        paragraphStyleSerializer.Serialize(value.ParagraphStyle, writer);

        var fontSerializer = SerializerRegistry2.ResolveSerializer(typeof(Font));
        fontSerializer.Serialize(value.Font, writer);

        var matrixSerializer = SerializerRegistry2.ResolveSerializer(typeof(Matrix));
        matrixSerializer.Serialize(value.Matrix, writer);

        var stringSerializer = SerializerRegistry2.ResolveSerializer(typeof(string));
        stringSerializer.Serialize(value.Text, writer);

        var pointFArraySerializer = SerializerRegistry2.ResolveSerializer(typeof (PointF[]));
        pointFArraySerializer.Serialize(value.CharLocations, writer);
    }

    private CmxTextBlockSpec ReadCmxTextBlockSpec(BinaryReader reader)
    {
        var paragraphStyleSerializer = SerializerRegistry2.ResolveSerializer(typeof(CmxParagraphStyle));
        var paragraphStyle = (CmxParagraphStyle)paragraphStyleSerializer.Deserialize(reader);

        var fontSerializer = SerializerRegistry2.ResolveSerializer(typeof(Font));
        var font = (Font)fontSerializer.Deserialize(reader);

        var matrixSerializer = SerializerRegistry2.ResolveSerializer(typeof(Matrix));
        var matrix = (Matrix)matrixSerializer.Deserialize(reader);

        var stringSerializer = SerializerRegistry2.ResolveSerializer(typeof(string));
        var text = (string)stringSerializer.Deserialize(reader);

        var pointFArraySerializer = SerializerRegistry2.ResolveSerializer(typeof(PointF[]));
        var charLocations = (PointF[])pointFArraySerializer.Deserialize(reader);

        var value = new CmxTextBlockSpec
        {
            ParagraphStyle = paragraphStyle,
            Font = font,
            Matrix = matrix,
            Text = text,
            CharLocations = charLocations,
        };
        return value;
    }
}
