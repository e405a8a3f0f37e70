/*
 * Reads and writes a DWG tolerance entity: insertion point, direction vector, extrusion direction
 * and tolerance text, in the same order both ways. After the base reading, it resolves the
 * dimension style name from the handle references. The empty virtual hooks OnBeforeWrite and
 * OnAfterRead run first in HasExtendedData and HasExtraData, so subclasses can add steps there.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ToleranceObjectHandler : CadEntityHandler2
{
    private CadTolerance toleranceEntity;

    public ToleranceObjectHandler(CadTolerance tolerance, AcDbObjectType type, DimensionData data)
: base(tolerance, type, data)
    {
        toleranceEntity = tolerance;
    }
    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        // Only references with code 5 are tried. The first one that resolves to a
        // DimensionStyleRecord sets the name and ends the scan. If none resolves, the name is left
        // unchanged.
        foreach (HandleEntry reference in GetReferences())
        {
            if (reference.GetCode() == 5)
            {
                var dimensionStyle = entities.FindByHandle(reference.GetHandle()) as DimensionStyleRecord;
                if (dimensionStyle != null)
                {
                    toleranceEntity.DimensionStyleName = dimensionStyle.GetTextValue();
                    break;
                }
            }
        }
    }

    public override bool HasExtendedData()
    {
        OnBeforeWrite();
        Read3DPointInto(toleranceEntity.InsertionPoint);
        Read3DPointInto(toleranceEntity.DirectionVector);
        Read3DPointInto(toleranceEntity.ExtrusionDirection);
        toleranceEntity.ToleranceString = ReadText(); //Text string
        return true;
    }

    protected override bool HasExtraData(BitWriter5 streamWriter)
    {
        OnAfterRead();
        reader.WritePoint3D(toleranceEntity.InsertionPoint);
        reader.WritePoint3D(toleranceEntity.DirectionVector);
        reader.WritePoint3D(toleranceEntity.ExtrusionDirection);
        WriteText(toleranceEntity.ToleranceString);
        return true;
    }

    protected virtual void OnBeforeWrite()
    { }

    protected virtual void OnAfterRead()
    { }

    /// <summary>
    /// The tolerance string is read and written as a label.
    /// </summary>
    internal override string ReadText() => ReadLabel();

    internal override void WriteText(string value) => WriteLabel(value);
}
