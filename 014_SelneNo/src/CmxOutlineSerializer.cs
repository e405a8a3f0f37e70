/*
 * Converts an outline style to and from a binary stream. The layout is a presence flag, three enum
 * values as 32-bit integers, then width, stretch and angle. After those come the color, the stroke
 * array and the two arrowheads, each through a serializer looked up in ConverterRegistry.
 * ReadObject must read the fields in exactly the order WriteObject writes them, because nothing in
 * the stream marks where one field ends.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;

internal sealed class CmxOutlineSerializer : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        // A leading boolean lets null round-trip: when it is false it is the whole record, and
        // ReadObject returns null after reading it.
        writer.Write(value != null);
        if (value == null) return;
        CmxOutline outline = (CmxOutline)value;
        // LineType passes through byte before it is widened, so only its low 8 bits are stored;
        // ReadObject applies the same byte cast.
        writer.Write((int)(byte)outline.LineType);
        writer.Write((int)outline.CapsType);
        writer.Write((int)outline.JoinType);
        writer.Write(outline.LineWidth);
        writer.Write(outline.Stretch);
        writer.Write(outline.Angle);
        ConverterRegistry.Resolve(typeof(CmxColor)).WriteObject(outline.Color, writer);
        ConverterRegistry.Resolve(typeof(int[])).WriteObject(outline.Stroke, writer);
        // One resolved serializer handles both arrowheads, start first and then end, and the read
        // side keeps that order.
        IBinarySerializer arrowSerializer = ConverterRegistry.Resolve(typeof(CmxArrowSpec));
        arrowSerializer.WriteObject(outline.StartArrowhead, writer);
        arrowSerializer.WriteObject(outline.EndArrowhead, writer);
    }

    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean()) return null;
        LineTypes lineType = (LineTypes)(byte)reader.ReadInt32();
        CapsTypes capsType = (CapsTypes)reader.ReadInt32();
        JoinTypes joinType = (JoinTypes)reader.ReadInt32();
        float lineWidth = reader.ReadSingle();
        float stretch = reader.ReadSingle();
        double angle = reader.ReadDouble();
        CmxColor color = (CmxColor)ConverterRegistry.Resolve(typeof(CmxColor)).ReadObject(reader);
        int[] stroke = (int[])ConverterRegistry.Resolve(typeof(int[])).ReadObject(reader);
        IBinarySerializer arrowSerializer = ConverterRegistry.Resolve(typeof(CmxArrowSpec));
        CmxArrowSpec startArrowhead = (CmxArrowSpec)arrowSerializer.ReadObject(reader);
        CmxArrowSpec endArrowhead = (CmxArrowSpec)arrowSerializer.ReadObject(reader);
        return new CmxOutline
        {
            LineType = lineType,
            CapsType = capsType,
            JoinType = joinType,
            LineWidth = lineWidth,
            Stretch = stretch,
            Angle = angle,
            Color = color,
            Stroke = stroke,
            StartArrowhead = startArrowhead,
            EndArrowhead = endArrowhead
        };
    }
}
