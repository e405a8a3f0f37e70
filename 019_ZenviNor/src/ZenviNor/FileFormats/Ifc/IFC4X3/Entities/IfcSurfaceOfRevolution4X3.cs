/*
 * Adds to the swept-surface base the axis placement that the surface revolves about, stored and
 * returned as set.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSurfaceOfRevolution4X3 : IfcSweptSurface4X3
{
    private IfcAxis1Placement4X3 axisPosition;
        [EntityAttribute]
    public IfcAxis1Placement4X3 AxisPosition
    {
        get
        {
            return axisPosition;
        }

        set
        {
            axisPosition = value;
        }
    }
}
