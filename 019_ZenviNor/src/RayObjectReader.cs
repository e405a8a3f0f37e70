/*
 * Reads and writes a ray as two 3D points, the first point and then the unit direction vector,
 * using the same order in both directions. Text goes through the label routines.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.CommonEntity;

internal class RayObjectReader : CadEntityHandler2
{
    private readonly CadRay ray;

    public RayObjectReader(CadRay ray, AcDbObjectType acDbObjectType, DimensionData objectReader)
        : base(ray, acDbObjectType, objectReader)
    {
        this.ray = ray;
    }

    public override bool HasExtendedData()
    {
        // The read order must match the write order in HasExtraData, or the two points swap.
        Read3DPointInto(ray.FirstPoint);
        Read3DPointInto(ray.UnitDirectionVector);

        return true;
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string value)
    {
        WriteLabel(value);
    }

    /// <summary>
    /// Writes the ray points.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 writer)
    {
        reader.WritePoint3D(ray.FirstPoint);
        reader.WritePoint3D(ray.UnitDirectionVector);

        return true;
    }
}
