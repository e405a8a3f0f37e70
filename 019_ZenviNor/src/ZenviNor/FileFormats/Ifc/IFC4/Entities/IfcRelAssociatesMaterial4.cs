using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAssociatesMaterial4 : IfcRelAssociates4
{
    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMaterialSelect4 relatingMaterial;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMaterialSelect4 RelatingMaterial
    {
        get
        {
            return this.relatingMaterial;
        }
        set
        {
            this.relatingMaterial = value;
        }
    }
}
