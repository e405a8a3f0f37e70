namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcStructuralAction : Entities.IfcStructuralActivity
{
    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean destabilizingLoad;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean DestabilizingLoad
    {
        get
        {
            var				result = this.destabilizingLoad;

			return result;
        }

        set
        {
            this.destabilizingLoad = value;

        }
    }
}
