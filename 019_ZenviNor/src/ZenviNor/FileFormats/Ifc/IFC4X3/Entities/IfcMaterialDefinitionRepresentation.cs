namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMaterialDefinitionRepresentation 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMaterialDefinitionRepresentation : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProductRepresentation
    {
		/// <summary>
		/// The material definition, which corresponds to this material definition shape representation.
		/// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public IfcMaterial RepresentedMaterial {get; set;}
    } // Class close
} // Namespace close
