/*
 * Extends a solid swept along a directrix curve with one attribute, the reference surface, held in
 * a field and returned as set.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSurfaceCurveSweptAreaSolid4X3 : IfcDirectrixCurveSweptAreaSolid4X3
{
    private IfcSurface4X3 referenceSurface;
        [EntityAttribute]
    public IfcSurface4X3 ReferenceSurface
    {
        get
        {
            return referenceSurface;
        }

        set
        {
            referenceSurface = value;
        }
    }
}
