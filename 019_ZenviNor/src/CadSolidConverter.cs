/*
 * Adapts a CAD solid entity for the shared entity-conversion base. It supplies the solid's four
 * corners in a fixed first-to-fourth order and its extrusion direction. It also packs the
 * highlight points collected by the base class into a single array.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadSolidConverter : CadEntityConverterBase
{
    public override CadEntityTypeName EntityTypeName() => CadEntityTypeName.SOLID;

    protected override System.Collections.Generic.List<Cad3DPoint> CornerPoint(CadEntityBase cadEntity)
    {
        // The cast throws InvalidCastException if the converter is handed any entity other than a
        // CadSolid.
        CadSolid solid = (CadSolid)cadEntity;
        return new System.Collections.Generic.List<Cad3DPoint>
            {
                solid.FirstCorner,
                solid.SecondCorner,
                solid.ThirdCorner,
                solid.FourthCorner
            };
    }

    protected override Cad3DPoint GetExtrusionDirection(CadEntityBase cadEntity)
    {
        return ((CadSolid)cadEntity).ExtrusionDirection;
    }

    public override List<Vector3D2[]> GetHightlightPoints(CadEntityBase entity, CadRenderer renderer)
    {
        List<Vector3D2> points = null;
        List<Vector3D2[]> list = new List<Vector3D2[]>();
        List<Vector3D2> exData = CollectHighlightPoints(entity, renderer);

        points = exData;
        // Every collected point goes into one array, so a successful call returns a list with
        // exactly one entry.
        list.Add(points.ToArray());

        return list;
    }
}
