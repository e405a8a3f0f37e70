/*
 * Builds on the swept-surface base by adding an extrusion direction and a depth measure, each
 * stored unchanged.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSurfaceOfLinearExtrusion4X3 : IfcSweptSurface4X3
{
    private IfcDirection4X3 extrudedDirection;
        [EntityAttribute]
    public IfcDirection4X3 ExtrudedDirection
    {
        get
        {
            return extrudedDirection;
        }

        set
        {
            extrudedDirection = value;
        }
    }

    /// <summary>
    /// Depth is kept apart from the direction, and nothing in this class scales or normalizes
    /// either value.
    /// </summary>
    private IfcLengthMeasure4X3 depth;
        [EntityAttribute]
    public IfcLengthMeasure4X3 Depth
    {
        get
        {
            return depth;
        }

        set
        {
            depth = value;
        }
    }
}
