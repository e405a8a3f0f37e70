/*
 * Reads an underlay entity's placement, scale, display bytes and 2D boundary points, and writes
 * back its placement and scale. After the fields are read, ReadExtraData resolves the referenced
 * underlay definition to fill in its path, name and id. Text goes through labels. The tail read
 * positions at the owner handle first, and field writing resets the handle base first.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadUnderlayObject : CadEntityHandler2
{
    protected CadUnderlay underlay;

    public CadUnderlayObject(CadUnderlay underlay, AcDbObjectType objectType, DimensionData data)
        : base(underlay, objectType, data)
    {
        this.underlay = underlay;
    }

    public CadUnderlay GetUnderlay()
    {
        return underlay;
    }

    public override bool HasExtendedData()
    {
        Read3DPointInto(underlay.ExtrusionDirection);
        Read3DPointInto(underlay.InsertionPoint);
        // The stored value is in radians, so the property holds degrees and the write side
        // converts it back.
        underlay.RotationAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
        underlay.ScaleX = ReadDoubleField();
        underlay.ScaleY = ReadDoubleField();
        underlay.ScaleZ = ReadDoubleField();
        underlay.Flags = (UnderlayFlags)ReadByteValue();
        underlay.Contrast = ReadByteValue();
        underlay.Fade = ReadByteValue();
        // A count of zero or less reads no points.
        for (int count = ReadInt(); count > 0; count--)
        {
            Cad2DPoint cad2DPoint = new Cad2DPoint();
            ReadPoint2DInto(cad2DPoint);
            underlay.Points2d.Add(cad2DPoint);
        }
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        // Only the first six read fields are mirrored here, not the flag bytes or the boundary
        // points.
        reader.WritePoint3D(underlay.ExtrusionDirection);
        reader.WritePoint3D(underlay.InsertionPoint);
        reader.WriteDouble(AngleConverter.DegreesToRadians(underlay.RotationAngle));
        reader.WriteDouble(underlay.ScaleX);
        reader.WriteDouble(underlay.ScaleY);
        reader.WriteDouble(underlay.ScaleZ);
        return true;
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        foreach (HandleEntry item in GetReferences())
        {
            // Only references with code 5 are considered.
            if (item.GetCode() != 5)
            {
                continue;
            }
            UnderlayObject underlayObject = entities.FindByHandle(item.GetHandle()) as UnderlayObject;
            // Handles that do not resolve to an UnderlayObject are skipped. The first match wins
            // and ends the search.
            if (underlayObject != null)
            {
                underlay.UnderlayPath = underlayObject.ezrt.UnderlayPathAndFileName;
                underlay.UnderlayName = underlayObject.ezrt.UnderlayName;
                // The definition handle is kept as text, formatted with a format string from the
                // resource table.
                underlay.AcDbUnderlayDefinitionObjectId = underlayObject.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                break;
            }
        }
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string text)
    {
        WriteLabel(text);
    }
}
