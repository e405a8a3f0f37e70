/*
 * Reads and writes the header of a text-style attribute entity. The header has a fixed run of
 * start point, height, two strings and attribute flags, followed by optional fields, each gated by
 * one bit of the flags value. Reading stores the text style reference as a handle entry with code
 * 5, and ReadExtraData later resolves that entry against the loaded entities to fill in the style
 * name. Angles are stored in radians but held on the entity in degrees.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TextEntityReader : AttribEntityHandler
{
    public override void ReadBody()
    {
        ReadEntity();
    }

    public override void Process(BitWriter5 writer)
    {
        WriteEntity(writer);
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        // Only code-5 entries are style references. If several resolve to a TextStyleRecord2, the
        // last one wins, and unresolved handles leave StyleType unchanged.
        foreach (HandleEntry entry in GetHandleEntries())
        {
            if (entry.GetCode() != 5)
                continue;
            TextStyleRecord2 styleRecord = entities.FindByHandle(entry.GetHandle()) as TextStyleRecord2;
            if (styleRecord != null)
                GetAttribEntity().StyleType = styleRecord.GetStyle().StyleName;
        }
    }

    protected override bool OnReadHeader(byte dataCode, short flags, double elevation, double thickness)
    {
        ReadPoint2D((Cad2DPoint)GetAttribEntity().TextStartPoint);
        // The 2D point carries no Z, so the header's elevation supplies it. Bit 512 below can
        // overwrite this value.
        GetAttribEntity().TextStartPoint.Z = elevation;
        GetAttribEntity().TextHeight = ReadDouble();
        GetAttribEntity().DefaultText = DecodeText(ReadTextBytes());
        GetAttribEntity().DefinitionTagString = DecodeText(ReadTextBytes());
        GetAttribEntity().AttributeFlags = ReadInt();
        // Each flag bit enables one optional field in this fixed order, so the flags must match
        // what was written. For example, flags = 6 (bits 2 and 4) reads rotation and then relative
        // scale, and skips field length and oblique angle.
        if ((flags & 1) > 0)
            GetAttribEntity().FieldLength = ReadInt();
        if ((flags & 2) > 0)
            GetAttribEntity().TextRotation = AngleConverter.RadiansToDegrees(ReadDouble());
        if ((flags & 4) > 0)
            GetAttribEntity().RelativeScale = ReadDouble();
        if ((flags & 8) > 0)
            GetAttribEntity().ObliqueAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        if ((flags & 16) > 0)
        {
            HandleEntry entry = new HandleEntry();
            entry.SetCode(5);
            // The raw integer is resolved against the style table to a handle. The handle is only
            // stored here and is matched to a record in ReadExtraData.
            entry.SetHandle(HandleResolver.ResolveHandle(ReadInt(), SymbolTableKind.STYLE_TABLE));
            HandleEntries.Add(entry);
        }
        if ((flags & 32) > 0)
            GetAttribEntity().TextFlags = ReadInt();
        if ((flags & 64) > 0)
            GetAttribEntity().TextJustH = ReadInt();
        if ((flags & 128) > 0)
        {
            ReadPoint2D((Cad2DPoint)GetAttribEntity().AttribAlignmentPoint);
            GetAttribEntity().AttribAlignmentPoint.Z = elevation;
        }
        if ((flags & 256) > 0)
            ReadPoint3D(GetAttribEntity().ExtrusionDirection);
        if ((flags & 512) > 0)
        {
            // This single Z replaces the elevation for both the start point and the alignment
            // point.
            double z = ReadDouble();
            GetAttribEntity().TextStartPoint.Z = z;
            GetAttribEntity().AttribAlignmentPoint.Z = z;
        }
        GetAttribEntity().Thickness = thickness;
        return true;
    }

    protected override bool WriteHeader(BitWriter5 writer, byte dataCode, short flags, double elevation, double thickness)
    {
        CadWriter.WritePoint(GetAttribEntity().TextStartPoint);
        CadWriter.WriteDouble(GetAttribEntity().TextHeight);
        CadWriter.WriteString(GetAttribEntity().DefaultText);
        CadWriter.WriteString(GetAttribEntity().DefinitionTagString);
        // Attribute flags, field length, text flags and horizontal justification are cast to a
        // byte, so only the low 8 bits are written; 300, for example, becomes 44.
        CadWriter.WriteByte((byte)GetAttribEntity().AttributeFlags);
        if ((flags & 1) > 0)
            CadWriter.WriteByte((byte)GetAttribEntity().FieldLength);
        if ((flags & 2) > 0)
            CadWriter.WriteDouble(AngleConverter.DegreesToRadians(GetAttribEntity().TextRotation));
        if ((flags & 4) > 0)
            CadWriter.WriteDouble(GetAttribEntity().RelativeScale);
        if ((flags & 8) > 0)
            CadWriter.WriteDouble(AngleConverter.DegreesToRadians(GetAttribEntity().ObliqueAngle));
        if ((flags & 16) > 0)
        {
            HandleEntry entry = new HandleEntry();
            entry.SetCode(5);
            entry.SetHandle(HandleResolver.ResolveHandle(ReadInt(), SymbolTableKind.STYLE_TABLE));
            HandleEntries.Add(entry);
        }
        if ((flags & 32) > 0)
            CadWriter.WriteByte((byte)GetAttribEntity().TextFlags);
        if ((flags & 64) > 0)
            CadWriter.WriteByte((byte)GetAttribEntity().TextJustH);
        if ((flags & 128) > 0)
        {
            CadWriter.WritePoint(GetAttribEntity().AttribAlignmentPoint);
        }
        if ((flags & 256) > 0)
        {
            CadWriter.WritePoint(GetAttribEntity().ExtrusionDirection);
            CadWriter.WriteDouble(GetAttribEntity().ExtrusionDirection.Z);
        }
        if ((flags & 512) > 0)
        {
            CadWriter.WriteDouble(GetAttribEntity().TextStartPoint.Z);
        }
        GetAttribEntity().Thickness = thickness;
        return true;
    }
}
