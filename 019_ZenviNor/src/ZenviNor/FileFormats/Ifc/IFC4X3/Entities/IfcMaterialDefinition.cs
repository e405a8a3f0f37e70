namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMaterialDefinition 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public abstract class IfcMaterialDefinition : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcEntityBase
    {
    } // Class close
} // Namespace close
