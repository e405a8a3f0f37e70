/*
 * Extends the surface body reader with a lofted surface's transform matrix. A read takes sixteen
 * doubles after the base fields, and a write emits every stored matrix value after the base
 * fields.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
internal class CadLoftedSurfaceWrapper : SurfaceBodyReader
{
    private CadLoftedSurface loftedSurface;

    public CadLoftedSurfaceWrapper(CadLoftedSurface baseEntity, AcDbObjectType objectType, DimensionData versionReference)
        : base(baseEntity, objectType, versionReference)
    {
        loftedSurface = baseEntity;
    }

    public override bool HasExtendedData()
    {
        // If the base read fails, nothing is appended and false is returned.
        if(!base.HasExtendedData())
        {
            return false;
        }
        // Add appends, so values already in the list stay ahead of these sixteen.
        for(byte count = 0; 16 > count; ++count)
        {
            loftedSurface.TransformMatrix.Add(ReadDoubleField());
        }
        return true;
    }

    protected override bool HasExtraData(BitWriter5 flags)
    {
        if(!base.HasExtraData(flags))
        {
            return false;
        }
        double template;
        foreach(var value in loftedSurface.TransformMatrix)
        {
            template = value;
            reader.WriteDouble(template);
        }
        return true;
    }
}
