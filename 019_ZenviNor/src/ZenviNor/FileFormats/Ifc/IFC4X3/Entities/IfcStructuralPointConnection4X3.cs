/*
 * Adds one attribute to the structural connection base: a 3D axis placement used as the coordinate
 * system for the connection's conditions, stored and returned without change.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcStructuralPointConnection4X3 : IfcStructuralConnection4X3
{
    private IfcAxis2Placement3D4X3 conditionCoordinateSystem;
        [EntityAttribute]
    public IfcAxis2Placement3D4X3 ConditionCoordinateSystem
    {
        get
        {
            return conditionCoordinateSystem;
        }

        set
        {
            conditionCoordinateSystem = value;
        }
    }
}
