/*
 * Serializes a stroke style as a presence flag followed by its alignment, widths, caps, join,
 * brush, miter limit, dash settings, compound array and dash cap, and reads them back in the same
 * order. Enum values travel as Int32, widths and limits as Single, the brush through
 * ObjectSerializer with BrushDescriptor as its type, and both float arrays through the serializer
 * the registry returns for float[]. A change to the field order in one method must be made in the
 * other, or every value after it is read from the wrong bytes.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime;

internal sealed class PenSerializer3 : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer
)
    {
        // A false flag alone represents null, and ReadObject returns null as soon as it reads
        // false.
        writer
        .Write(value != null);
        if (value == null) return;
        var floatArraySerializer = ConverterRegistry.Resolve(typeof(float[]));
        var style = (StrokeStyle)value;
        writer
        .Write((int)style.GetAlignment());
        writer
        .Write(style.GetWidth());
        writer
        .Write(style.GetNominalWidth());
        writer
        .Write((int)style.GetStartCap());
        writer
        .Write((int)style.GetEndCap());
        writer
        .Write((int)style.GetLineJoin());
        var brush = style.GetBrush();
        Type brushType = typeof(BrushDescriptor);
        var brushWriter = writer
        ;
        ObjectSerializer.WriteObject(brush, brushType, brushWriter);
        writer
        .Write(style.GetMiterLimit());
        writer
        .Write(style.GetDashOffset());
        writer
        .Write((int)style.GetDashStyle());
        floatArraySerializer.WriteObject(style.GetDashPattern(), writer
        );
        floatArraySerializer.WriteObject(style.GetCompoundArray(), writer
        );
        writer
        .Write((int)style.GetDashCap());
    }

    public object ReadObject(BinaryReader reader
)
    {
        if (reader
        .ReadBoolean() == false) return null;
        var floatArraySerializer = ConverterRegistry.Resolve(typeof(float[]));
        var alignment = (AnchorPosition)reader
        .ReadInt32();
        var width = reader
        .ReadSingle();
        var nominalWidth = reader
        .ReadSingle();
        var startCap = (LineCap)reader
        .ReadInt32();
        var endCap = (LineCap)reader
        .ReadInt32();
        var lineJoin = (LineJoin)reader
        .ReadInt32();
        var brush = (BrushDescriptor)ObjectSerializer.ReadObject(typeof(BrushDescriptor), reader
        );
        var miterLimit = reader
        .ReadSingle();
        var dashOffset = reader
        .ReadSingle();
        var dashStyle = (DashStyle)reader
        .ReadInt32();
        var dashPattern = (float[])floatArraySerializer.ReadObject(reader
        );
        var compoundArray = (float[])floatArraySerializer.ReadObject(reader
        );
        var dashCap = (DashCap)reader
        .ReadInt32();
        // Width goes to the constructor together with the brush; every other field is applied
        // through a setter after construction.
        var style = new StrokeStyle(brush, width);
        style.SetAlignment(alignment);
        style.SetNominalWidth(nominalWidth);
        style.SetStartCap(startCap);
        style.SetEndCap(endCap);
        style.SetLineJoin(lineJoin);
        style.SetMiterLimit(miterLimit);
        style.SetDashOffset(dashOffset);
        style.SetDashPattern(dashPattern);
        style.SetDashStyle(dashStyle);
        style.SetCompoundArray(compoundArray);
        style.SetDashCap(dashCap);
        return style;
    }
}
