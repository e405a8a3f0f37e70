/// <summary>
/// Reads and writes an extruded surface's class id and sweep vector on top of the surface body
/// data.
/// </summary>
internal class ExtrudedSurfaceObject : SurfaceBodyReader
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadExtrudedSurface extrudedSurface;

    public ExtrudedSurfaceObject(ZenviNor.FileFormats.Cad.CadObjects.CadExtrudedSurface surface, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData document)
        : base(surface, objectType, document)
    {
        extrudedSurface = surface;
    }

    public override bool HasExtendedData()
    {
        // Stops when the base data is absent, leaving ClassId and SweepVector untouched.
        if (!base.HasExtendedData())
        {
            return false;
        }
        // Both calls run for their effect on the reader before ClassId is read; their results are
        // not used.
        GetPosition();
        GetOwnerHandle();
        extrudedSurface.ClassId = ReadInt();
        // Fills the existing SweepVector object in place rather than assigning a new one.
        Read3DPointInto(extrudedSurface.SweepVector);
        return true;
    }

    public override void Process(BitWriter5 writer)
    {
        if (!base.HasExtraData(writer))
        {
            return;
        }
        // Written in the same order HasExtendedData reads them: class id, then sweep vector.
        reader.WriteInteger(extrudedSurface.ClassId);
        reader.WritePoint3D(extrudedSurface.SweepVector);
    }
}
