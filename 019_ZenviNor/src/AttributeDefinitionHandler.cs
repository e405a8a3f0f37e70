/// <summary>
/// Reads and writes an attribute-definition entity, filling the object returned by GetAttDef.
/// OnReadHeader reads the first alignment point, height, default, prompt and tag strings and a
/// flags byte. It then reads only the optional fields whose bit is set in runs, in fixed bit order.
/// WriteHeader writes the same fields under the same bits and in the same order, with no style
/// byte, so the two must change together. A style byte read under bit 0x10 becomes a code-5 handle
/// entry, which ReadExtraData later resolves against the collection to copy the style name. Angles
/// are stored in radians and held in degrees.
/// </summary>
internal sealed class AttributeDefinitionHandler : AttributeDefinitionEntity
{
    public override void ReadBody()
    {
        ReadEntityHeader();
    }

    public override void Process(BitWriter5 writer)
    {
        WriteEntityHeader(writer);
    }

    public override void ReadExtraData(EntityCollection collection)
    {
        base.ReadExtraData(collection);
        // Only code-5 references, as added under bit 0x10, are treated as style handles. A handle
        // that does not resolve to a TextStyleRecord2 is ignored, and if several resolve, the last
        // one sets the name.
        foreach (var styleEntry in GetReferences())
        {
            if (styleEntry.GetCode() != 5)
            {
                continue;
            }

            var handleStyle = collection.FindByHandle(styleEntry.GetHandle()) as TextStyleRecord2;
            if (handleStyle != null)
                GetAttDef().StyleName = handleStyle.GetStyle().StyleName;
        }
    }

    protected override bool OnReadHeader(byte mode, short runs, double z, double thickness)
    {
        ReadPoint2DInto(GetAttDef().FirstAlignment);
        // The 2D point takes its Z from the header argument; bit 0x200 may replace it later.
        GetAttDef().FirstAlignment.Z = z;
        GetAttDef().TextHeight = ReadDouble();
        GetAttDef().DefaultString = ReadStringValue(GetEncoding());
        GetAttDef().PromptString = ReadStringValue(GetEncoding());
        GetAttDef().DefinitionTagString = ReadStringValue(GetEncoding());
        // The Id is the tag string, so definitions with the same tag get the same Id.
        GetAttDef().Id = GetAttDef().DefinitionTagString;
        GetAttDef().Flags = ReadByteValue();

        // runs is a bit mask of optional fields. For example, runs = 0x06 reads rotation, then X
        // scale, and skips field length and everything else.
        if ((runs & 0x1) > 0)
        {
            GetAttDef().FieldLength = ReadByteValue();
        }

        if ((runs & 0x2) > 0)
        {
            // The stored angle is in radians and is kept in degrees. WriteHeader converts it back.
            GetAttDef().RotationAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        }

        if ((runs & 0x4) > 0)
        {
            GetAttDef().ScaleX = ReadDouble();
        }

        if ((runs & 0x8) > 0)
        {
            GetAttDef().ObliqueAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        }

        if ((runs & 0x10) > 0)
        {
            var handleStyle = new HandleEntry();
            handleStyle.SetCode(5);
            // The single byte is turned into a full handle by reader2 for the style table. The
            // entry is kept and only resolved in ReadExtraData.
            handleStyle.SetHandle(reader2.ResolveHandle(ReadByteValue(), SymbolTableKind.STYLE_TABLE));
            References.Add(handleStyle);
        }

        if ((runs & 0x20) > 0)
        {
            GetAttDef().GenerationFlag = ReadByteValue();
        }

        if ((runs & 0x40) > 0)
        {
            GetAttDef().HorizontalAlignment = ReadByteValue();
        }

        if ((runs & 0x80) > 0)
        {
            ReadPoint2DInto(GetAttDef().SecondAlignment);
            GetAttDef().SecondAlignment.Z = z;
        }

        if ((runs & 0x100) > 0)
        {
            ReadPoint3DInto(GetAttDef().ExtrusionDirection);
        }

        if ((runs & 0x200) > 0)
        {
            // One stored value sets the Z of both alignment points, overriding the header Z read
            // earlier.
            var z2 = ReadDouble();
            GetAttDef().FirstAlignment.Z = z2;
            GetAttDef().SecondAlignment.Z = z2;
        }

        GetAttDef().Thickness = thickness;
        return true;
    }

    protected override bool WriteHeader(BitWriter5 writer, byte mode, short runs, double z, double thickness)
    {
        reader.WritePoint2DCoords(GetAttDef().FirstAlignment);
        reader.WriteReal(GetAttDef().TextHeight);
        reader.WriteName(GetAttDef().DefaultString);
        reader.WriteName(GetAttDef().PromptString);
        reader.WriteName(GetAttDef().DefinitionTagString);
        reader.WriteByte((byte)GetAttDef().Flags);

        if ((runs & 0x1) > 0)
        {
            reader.WriteByte((byte)GetAttDef().FieldLength);
        }

        if ((runs & 0x2) > 0)
        {
            reader.WriteReal(AngleConverter.DegreesToRadians(GetAttDef().RotationAngle));
        }

        if ((runs & 0x4) > 0)
        {
            reader.WriteReal(GetAttDef().ScaleX);
        }

        if ((runs & 0x8) > 0)
        {
            reader.WriteReal(AngleConverter.DegreesToRadians(GetAttDef().ObliqueAngle));
        }

        if ((runs & 0x20) > 0)
        {
            reader.WriteByte((byte)GetAttDef().GenerationFlag);
        }

        if ((runs & 0x40) > 0)
        {
            reader.WriteByte((byte)GetAttDef().HorizontalAlignment);
        }

        if ((runs & 0x80) > 0)
        {
            reader.WritePoint2DCoords(GetAttDef().SecondAlignment);
        }

        if ((runs & 0x100) > 0)
        {
            reader.WritePoint3DCoords(GetAttDef().ExtrusionDirection);
        }

        if ((runs & 0x200) > 0)
        {
            // Only the first point's Z is written, because reading applies this one value to both
            // points.
            reader.WriteReal(GetAttDef().FirstAlignment.Z);
        }

        return true;
    }
}
