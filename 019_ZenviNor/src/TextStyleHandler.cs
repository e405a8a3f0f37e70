/*
 * Reads and writes a text entity whose optional fields are selected by bits in the header flags,
 * and links it to a text style by handle. OnReadHeader reads the fields in bit order.
 * ComputeHeaderFlags sets a bit for each non-zero value before writing, and WriteHeader emits the
 * same fields in the same order, so the three must stay in step. A style link is held as a code-5
 * entry in References and is resolved to a style name in ReadExtraData.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TextStyleHandler : CadTextStyler
{
    public override void ReadBody()
    {
        this.ReadEntityHeader();
    }

    public override void Process(BitWriter5 writer)
    {
        this.WriteEntityHeader(writer);
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        // Only the first code-5 reference that resolves to a TextStyleRecord2 sets the style name;
        // references that find no such record are skipped.
        foreach (HandleEntry reference in GetReferences())
        {
            if (reference.GetCode() == 5)
            {
                TextStyleRecord2 styleRecord = entities.FindByHandle(reference.GetHandle()) as TextStyleRecord2;
                if (styleRecord != null)
                {
                    GetText().StyleType = styleRecord.GetStyle().StyleName;
                    break;
                }
            }
        }
    }

    protected override bool OnReadHeader(byte dataFlags, short flags, double elevation, double thickness)
    {
        // The base point is read as 2D and takes its Z from the header elevation; thickness is
        // also copied from the header at the end.
        ReadPoint2DInto(GetText().FirstAlignment);
        GetText().FirstAlignment.Z = elevation;
        GetText().TextHeight = ReadDouble();
        GetText().DefaultValue = ReadStringValue(GetEncoding());
        // Bits are 1 rotation, 2 x scale, 4 oblique angle, 8 style index, 0x10 generation, 0x20
        // horizontal and 0x100 vertical justification, and 0x40 second alignment point. A cleared
        // bit leaves that property unchanged, and angles arrive in radians and are kept in
        // degrees.
        if (((uint)flags & 1u) != 0)
        {
            GetText().TextRotation = AngleConverter.RadiansToDegrees(ReadDouble());
        }
        if (((uint)flags & 2u) != 0)
        {
            GetText().ScaleX = ReadDouble();
        }
        if (((uint)flags & 4u) != 0)
        {
            GetText().ObliqueAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        }
        if (((uint)flags & 8u) != 0)
        {
            // The one-byte style index is turned into a style table handle and kept as a code-5
            // reference for ReadExtraData to resolve.
            HandleEntry styleReference = new HandleEntry();
            styleReference.SetCode(5);
            styleReference.SetHandle(reader2.arlx(ReadByteValue(), SymbolTableKind.STYLE_TABLE));
            References.Add(styleReference);
        }
        if (((uint)flags & 0x10u) != 0)
        {
            GetText().GenerationFlag = ReadByteValue();
        }
        if (((uint)flags & 0x20u) != 0)
        {
            GetText().HorizontalJustification = ReadByteValue();
        }
        if (((uint)flags & 0x40u) != 0)
        {
            ReadPoint2DInto(GetText().SecondAlignmentPoint);
            GetText().SecondAlignmentPoint.Z = elevation;
        }
        if (((uint)flags & 0x100u) != 0)
        {
            GetText().VerticalJustification = ReadByteValue();
        }
        GetText().Thickness = thickness;
        return true;
    }

    protected override void ComputeHeaderFlags(ref byte dataFlags, ref short flags, ref double? elevation, ref double? thickness)
    {
        // Elevation is taken from the base point's Z, matching how OnReadHeader restores it.
        elevation = GetText().FirstAlignment.Z;
        // A field is flagged only when non-zero, so a zero value is left out and reads back as the
        // entity's existing value. Example: ScaleX 1.0 sets bit 2, while ScaleX 0 is not written.
        if (GetText().TextRotation != 0.0)
        {
            flags = (short)(flags | 1);
        }
        if (GetText().ScaleX != 0.0)
        {
            flags = (short)(flags | 2);
        }
        if (GetText().ObliqueAngle != 0.0)
        {
            flags = (short)(flags | 4);
        }
        if (References.Exists(reference => reference.GetCode() == 5))
        {
            flags = (short)(flags | 8);
        }
        if (GetText().GenerationFlag != 0)
        {
            flags = (short)(flags | 0x10);
        }
        if (GetText().HorizontalJustification != 0)
        {
            flags = (short)(flags | 0x20);
        }
        // The second point is flagged when X or Y is non-zero; its Z is not checked because
        // reading takes it from the elevation.
        if (GetText().SecondAlignmentPoint.X != 0.0 || GetText().SecondAlignmentPoint.Y != 0.0)
        {
            flags = (short)(flags | 0x40);
        }
        if (GetText().VerticalJustification != 0)
        {
            flags = (short)(flags | 0x100);
        }
    }

    protected override bool WriteHeader(BitWriter5 writer, byte dataFlags, short flags, double elevation, double thickness)
    {
        // Written in the order OnReadHeader reads them: base point, height, default value, then
        // each flagged field, with angles converted back to radians.
        reader.ccuu(GetText().FirstAlignment);
        reader.ccut(GetText().TextHeight);
        reader.ccuw(GetText().DefaultValue);
        if (((uint)flags & 1u) != 0)
        {
            reader.ccut(AngleConverter.DegreesToRadians(GetText().TextRotation));
        }
        if (((uint)flags & 2u) != 0)
        {
            reader.ccut(GetText().ScaleX);
        }
        if (((uint)flags & 4u) != 0)
        {
            reader.ccut(AngleConverter.DegreesToRadians(GetText().ObliqueAngle));
        }
        if (((uint)flags & 8u) != 0)
        {
            // Flag 8 is set only when a code-5 reference exists, so Find returns one here; its
            // handle becomes a style table index written as one byte.
            HandleEntry styleReference = References.Find(reference => reference.GetCode() == 5);
            int value = reader2.arly(styleReference.GetHandle(), SymbolTableKind.STYLE_TABLE);
            reader.ccul((byte)value);
        }
        if (((uint)flags & 0x10u) != 0)
        {
            reader.ccul((byte)GetText().GenerationFlag);
        }
        if (((uint)flags & 0x20u) != 0)
        {
            reader.ccul((byte)GetText().HorizontalJustification);
        }
        if (((uint)flags & 0x40u) != 0)
        {
            reader.ccuu(GetText().SecondAlignmentPoint);
        }
        if (((uint)flags & 0x100u) != 0)
        {
            reader.ccul((byte)GetText().VerticalJustification);
        }
        return true;
    }
}
