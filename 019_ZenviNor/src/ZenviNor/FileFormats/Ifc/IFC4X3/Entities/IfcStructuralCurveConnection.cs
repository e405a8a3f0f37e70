namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcStructuralCurveConnection : Entities.IfcStructuralConnection
{
    private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDirection axisDirection;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDirection AxisDirection
    {
        get
        {
            var				result = this.axisDirection;

			return result;
        }

        set
        {
            this.axisDirection = value;

        }
    }
}
