/*
 * Converts CMX object specs to a tagged binary stream and back. Each record starts with a presence
 * flag and, if present, the instance's assembly-qualified type name. WriteObject then picks a
 * type-specific writer, and ReadObject matches the name back to the paired reader. Each writer and
 * reader pair must keep fields in identical order and width, because nothing in the stream marks
 * field boundaries. Nested values such as rectangles, matrices, fonts, strings and arrays go
 * through serializers resolved from ConverterRegistry, so those serializers own their layout.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using System.Collections.Generic;

internal sealed class CmxObjectSerializer : IBinarySerializer
{
    public void WriteObject(object item, BinaryWriter writer)
    {
        // The leading flag lets ReadObject return null without reading a type name; for a null
        // item the single false byte is the whole record.
        writer.Write(item != null);

        if (item == null)
            return;

        Type itemType = item.GetType();
        writer.Write(itemType.AssemblyQualifiedName);

        // An item that does not implement ICmxObjectSpec fails this cast with
        // InvalidCastException, before the NotSupportedException below can be reached.
        ICmxObjectSpec cmxObjectSpec = (ICmxObjectSpec) item;

        // CmxArrowSpec must be tested before CmxPathSpec. It passes itself to the CmxPathSpec
        // overloads, so it is a path too. Testing paths first would drop the arrow offset while
        // the type name still says arrow, and ReadObject would then read a float that was never
        // written.
        if (cmxObjectSpec is CmxArrowSpec)
        {
            this.ToArrowSpec((CmxArrowSpec) cmxObjectSpec, writer);
        }
        else if (cmxObjectSpec is CmxEllipseSpec)
        {
            this.ToBinaryWriter((CmxEllipseSpec) cmxObjectSpec, writer);
        }
        else if (cmxObjectSpec is CmxRectangleSpec)
        {
            this.ToBinaryWriter((CmxRectangleSpec) cmxObjectSpec, writer);
        }
        else if (cmxObjectSpec is CmxPathSpec)
        {
            this.ToPathSpec((CmxPathSpec) cmxObjectSpec, writer);
        }
        else if (cmxObjectSpec is CmxImageSpec)
        {
            this.ToImageSpec((CmxImageSpec) cmxObjectSpec, writer);
        }
        else if (cmxObjectSpec is CmxRasterImage)
        {
            this.ToRasterImage((CmxRasterImage) cmxObjectSpec, writer);
        }
        else if (cmxObjectSpec is CmxTextBlockSpec)
        {
            this.ToTextBlockSpec((CmxTextBlockSpec) cmxObjectSpec, writer);
        }
        else
        {
            throw new NotSupportedException($"The type '{this.GetType().FullName}' can't serialize an instance of type '{itemType.FullName}'");
        }
    }

    public object ReadObject(BinaryReader reader)
    {
        bool hasInstance = reader.ReadBoolean();
        if (!hasInstance)
            return null;

        // Matching below uses exact type equality, so the name of a derived type is not routed to
        // its base type's reader.
        Type itemType = Type.GetType(reader.ReadString());

        if (itemType == typeof(CmxArrowSpec))
        {
            return this.ToArrowSpec(reader);
        }
        else if (itemType == typeof(CmxEllipseSpec))
        {
            return this.ToEllipseSpec(reader);
        }
        else if (itemType == typeof(CmxRectangleSpec))
        {
            return this.ToRectangleSpec(reader);
        }
        else if (itemType == typeof(CmxPathSpec))
        {
            return this.ToPathSpec(reader);
        }
        else if (itemType == typeof(CmxImageSpec))
        {
            return this.ToImageSpec(reader);
        }
        else if (itemType == typeof(CmxRasterImage))
        {
            return this.ToRasterImage(reader);
        }
        else if (itemType == typeof(CmxTextBlockSpec))
        {
            return this.ToTextBlockSpec(reader);
        }

        throw new NotSupportedException($"The type '{this.GetType().FullName}' can't deserialize an instance of type '{itemType.FullName}'");
    }

    /// <summary>
    /// Arrow layout is the offset float first, then the plain path layout;
    /// ToArrowSpec(BinaryReader) reads them in that order.
    /// </summary>
    private void ToArrowSpec(CmxArrowSpec cmxObjectSpec, BinaryWriter writer)
    {
        writer.Write(cmxObjectSpec.ArrowOffset);
        this.ToPathSpec(cmxObjectSpec, writer);
    }

    private CmxArrowSpec ToArrowSpec(BinaryReader reader)
    {
        var arrowOffset = reader.ReadSingle();

        var arrowSpec = new CmxArrowSpec
        {
            ArrowOffset = arrowOffset
        };

        this.ToPathSpec(arrowSpec, reader);

        return arrowSpec;
    }

    /// <summary>
    /// Layout is an Int32 count, then one record per point. -1 stands for a null array, so null and
    /// empty (count 0) stay distinct across the round trip. With X and Y as the 4-byte floats the
    /// reader expects, two non-null points take 4 + 2 × 18 = 40 bytes.
    /// </summary>
    private void ToPathSpec(CmxPathSpec cmxObjectSpec, BinaryWriter writer)
    {
        if (cmxObjectSpec.Points == null)
        {
            writer.Write(-1);
        }
        else
        {
            writer.Write(cmxObjectSpec.Points.Length);
            for (int i = 0; i < cmxObjectSpec.Points.Length; i++)
            {
                this.ToCmxPathPointSpec(cmxObjectSpec.Points[i], writer);
            }
        }
    }

    private CmxPathSpec ToPathSpec(BinaryReader reader)
    {
        var cmxObjectSpec = new CmxPathSpec();
        this.ToPathSpec(cmxObjectSpec, reader);
        return cmxObjectSpec;
    }

    /// <summary>
    /// Fills an existing instance so the arrow reader can reuse it after reading its own field. A
    /// negative count leaves Points as the new instance holds it.
    /// </summary>
    private void ToPathSpec(CmxPathSpec cmxObjectSpec, BinaryReader reader)
    {
        var length = reader.ReadInt32();

        if (length < 0)
        {
            // points is null
            return;
        }
        else
        {
            // Capacity comes straight from the stream count, and the loop reads exactly that many
            // point records.
            var points = new List<CmxPathPointSpec>(length);

            while (length > 0)
            {
                points.Add(this.ToCmxPathPointSpec(reader));

                length--;
            }

            cmxObjectSpec.Points = points.ToArray();
        }
    }

    /// <summary>
    /// Each point carries its own presence flag, so null entries inside Points survive; the enum is
    /// stored as its Int32 value.
    /// </summary>
    private void ToCmxPathPointSpec(CmxPathPointSpec instane, BinaryWriter writer)
    {
        if (instane != null)
        {
            writer.Write(true);
            
            writer.Write(instane.X);
            writer.Write(instane.Y);
            writer.Write((int) instane.JumpType);
            writer.Write(instane.IsClosedPath);
            writer.Write(instane.BezierOrder);
        }
        else
        {
            writer.Write(false);
        }
    }

    /// <summary>
    /// Reads in write order: X, Y, jump type, closed flag, Bezier order. A false flag yields a null
    /// entry without consuming further bytes.
    /// </summary>
    private CmxPathPointSpec ToCmxPathPointSpec(BinaryReader reader)
    {
        bool hasInstance = reader.ReadBoolean();
        if (!hasInstance)
            return null;

        var x = reader.ReadSingle();
        var y = reader.ReadSingle();
        // Casting an Int32 to an enum does no range check, so any stored integer becomes a
        // PathJumpTypes value, defined member or not.
        var jumpType = (PathJumpTypes)reader.ReadInt32();
        var isClosedPath = reader.ReadBoolean();
        var bezierOrder = reader.ReadInt32();

        return new CmxPathPointSpec
        {
            X = x,
            Y = y,
            JumpType = jumpType,
            IsClosedPath = isClosedPath,
            BezierOrder = bezierOrder
        };
    }

    /// <summary>
    /// Field order must mirror ToEllipseSpec: two angles, rotation, pie flag, centre, then
    /// diameters.
    /// </summary>
    private void ToBinaryWriter(CmxEllipseSpec cmxObjectSpec, BinaryWriter writer)
    {
        writer.Write(cmxObjectSpec.Angle1);
        writer.Write(cmxObjectSpec.Angle2);
        writer.Write(cmxObjectSpec.Rotation);
        writer.Write(cmxObjectSpec.Pie);
        writer.Write(cmxObjectSpec.CenterX);
        writer.Write(cmxObjectSpec.CenterY);
        writer.Write(cmxObjectSpec.DiameterX);
        writer.Write(cmxObjectSpec.DiameterY);
    }

    private CmxEllipseSpec ToEllipseSpec(BinaryReader reader)
    {
        // The locals angle0 and angle1 feed Angle1 and Angle2 in the initializer; read order, not
        // the local names, decides which stored value lands where.
        var angle0 = reader.ReadSingle();
        var angle1 = reader.ReadSingle();
        var rotation = reader.ReadSingle();
        var isPie = reader.ReadBoolean();
        var cx = reader.ReadSingle();
        var cy = reader.ReadSingle();
        var dx = reader.ReadSingle();
        var dy = reader.ReadSingle();

        return new CmxEllipseSpec
        {
            Angle1 = angle0,
            Angle2 = angle1,
            Rotation = rotation,
            Pie = isPie,
            CenterX = cx,
            CenterY = cy,
            DiameterX = dx,
            DiameterY = dy
        };
    }

    /// <summary>
    /// Six values in the order ToRectangleSpec reads them, each read back as a Single.
    /// </summary>
    private void ToBinaryWriter(CmxRectangleSpec cmxObjectSpec, BinaryWriter writer)
    {
        writer.Write(cmxObjectSpec.CenterX);
        writer.Write(cmxObjectSpec.CenterY);
        writer.Write(cmxObjectSpec.Width);
        writer.Write(cmxObjectSpec.Height);
        writer.Write(cmxObjectSpec.Radius);
        writer.Write(cmxObjectSpec.Angle);
    }

    private CmxRectangleSpec ToRectangleSpec(BinaryReader reader)
    {
        var cx = reader.ReadSingle();
        var cy = reader.ReadSingle();
        var width = reader.ReadSingle();
        var height = reader.ReadSingle();
        var radius = reader.ReadSingle();
        var angle = reader.ReadSingle();

        return new CmxRectangleSpec
        {
            CenterX = cx,
            CenterY = cy,
            Width = width,
            Height = height,
            Radius = radius,
            Angle = angle
        };
    }

    /// <summary>
    /// Bounding box, crop box, matrix and image list go through registry serializers. Only
    /// ImageType is written directly, and ToImageSpec reads it back as a UInt16.
    /// </summary>
    private void ToImageSpec(CmxImageSpec cmxObjectSpec, BinaryWriter writer)
    {
        IBinarySerializer rectangleFSerializer = ConverterRegistry.Resolve(typeof(SelneNo.RectangleF));

        rectangleFSerializer.WriteObject(cmxObjectSpec.BoundBox, writer);
        rectangleFSerializer.WriteObject(cmxObjectSpec.CropBox, writer);

        ConverterRegistry.Resolve(typeof(SelneNo.Matrix)).WriteObject(cmxObjectSpec.Matrix, writer);

        writer.Write(cmxObjectSpec.ImageType);
        ConverterRegistry.Resolve(typeof(CmxRasterImage[])).WriteObject(cmxObjectSpec.Images, writer);

        // The flag is reached through a getter and setter method pair. It goes through the
        // registry's bool serializer rather than BinaryWriter.Write, so the read side must use
        // that same serializer.
        ConverterRegistry.Resolve(typeof(bool)).WriteObject(cmxObjectSpec.GetLeaveOriginalImages(), writer);
    }

    private CmxImageSpec ToImageSpec(BinaryReader reader)
    {
        var boundbox = (RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(reader);
        var cropbox = (RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(reader);
        var matrix = (Matrix)ConverterRegistry.Resolve(typeof(Matrix)).ReadObject(reader);
        var imageType = reader.ReadUInt16();
        var images = (CmxRasterImage[])ConverterRegistry.Resolve(typeof(CmxRasterImage[])).ReadObject(reader);
        var leaveOriginalImages = (bool)ConverterRegistry.Resolve(typeof(bool)).ReadObject(reader);

        var instane = new CmxImageSpec
        {
            BoundBox = boundbox,
            CropBox = cropbox,
            Matrix = matrix,
            ImageType = imageType,
            Images = images
        };

        // Applied after construction because the value is set by method, which the object
        // initializer cannot do.
        instane.SetLeaveOriginalImages(leaveOriginalImages);

        return instane;
    }

    /// <summary>
    /// ToRasterImage reads 2 + 2 + 4 + 4 + 1 + 4 × 5 = 33 fixed bytes (two UInt16, two UInt32, a
    /// bool, five UInt32) before palette and pixel data. These properties must therefore be written
    /// at those widths and in this order.
    /// </summary>
    private void ToRasterImage(CmxRasterImage cmxObjectSpec, BinaryWriter writer)
    {
        writer.Write(cmxObjectSpec.Type);
        writer.Write(cmxObjectSpec.Compression);
        writer.Write(cmxObjectSpec.Size);
        writer.Write(cmxObjectSpec.CompressedSize);
        writer.Write(cmxObjectSpec.IsMask);
        writer.Write(cmxObjectSpec.ColorModel);
        writer.Write(cmxObjectSpec.Width);
        writer.Write(cmxObjectSpec.Height);
        writer.Write(cmxObjectSpec.BitsPerPixel);
        writer.Write(cmxObjectSpec.BytesPerLine);

        // Palette and raw data come last, after the fixed-width fields; their layout belongs to
        // the registry serializers for Int32[] and Byte[].
        ConverterRegistry.Resolve(typeof(Int32[])).WriteObject(cmxObjectSpec.ColorPalette, writer);

        ConverterRegistry.Resolve(typeof(Byte[])).WriteObject(cmxObjectSpec.RawData, writer);
    }

    private CmxRasterImage ToRasterImage(BinaryReader reader)
    {
        var Type = reader.ReadUInt16();
        var Compression = reader.ReadUInt16();
        var Size = reader.ReadUInt32();
        var CompressedSize = reader.ReadUInt32();
        var IsMask = reader.ReadBoolean();
        var ColorModel = reader.ReadUInt32();
        var Width = reader.ReadUInt32();
        var Height = reader.ReadUInt32();
        var BitsPerPixel = reader.ReadUInt32();
        var BytesPerLine = reader.ReadUInt32();

        var ColorPalette = (Int32[])ConverterRegistry.Resolve(typeof(Int32[])).ReadObject(reader);

        var RawData = (Byte[])ConverterRegistry.Resolve(typeof(Byte[])).ReadObject(reader);

        return new CmxRasterImage
        {
            Type = Type,
            Compression = Compression,
            Size = Size,
            CompressedSize = CompressedSize,
            IsMask = IsMask,
            ColorModel = ColorModel,
            Width = Width,
            Height = Height,
            BitsPerPixel = BitsPerPixel,
            BytesPerLine = BytesPerLine,
            ColorPalette = ColorPalette,
            RawData = RawData
        };
    }

    /// <summary>
    /// All five members go through registry serializers in the same order ToTextBlockSpec reads
    /// them; reordering here needs the same change there.
    /// </summary>
    private void ToTextBlockSpec(CmxTextBlockSpec cmxObjectSpec, BinaryWriter writer)
    {
        ConverterRegistry.Resolve(typeof(CmxParagraphStyle)).WriteObject(cmxObjectSpec.ParagraphStyle, writer);

        ConverterRegistry.Resolve(typeof(Font)).WriteObject(cmxObjectSpec.Font, writer);

        ConverterRegistry.Resolve(typeof(Matrix)).WriteObject(cmxObjectSpec.Matrix, writer);

        ConverterRegistry.Resolve(typeof(string)).WriteObject(cmxObjectSpec.Text, writer);

        ConverterRegistry.Resolve(typeof(PointF[])).WriteObject(cmxObjectSpec.CharLocations, writer);
    }

    private CmxTextBlockSpec ToTextBlockSpec(BinaryReader reader)
    {
        var paragraphStyle = (CmxParagraphStyle)ConverterRegistry.Resolve(typeof(CmxParagraphStyle)).ReadObject(reader);

        var font = (Font)ConverterRegistry.Resolve(typeof(Font)).ReadObject(reader);

        var matrix = (Matrix)ConverterRegistry.Resolve(typeof(Matrix)).ReadObject(reader);

        var text = (string)ConverterRegistry.Resolve(typeof(string)).ReadObject(reader);

        var charLocations = (PointF[])ConverterRegistry.Resolve(typeof(PointF[])).ReadObject(reader);

        return new CmxTextBlockSpec
        {
            ParagraphStyle = paragraphStyle,
            Font = font,
            Matrix = matrix,
            Text = text,
            CharLocations = charLocations
        };
    }
}
