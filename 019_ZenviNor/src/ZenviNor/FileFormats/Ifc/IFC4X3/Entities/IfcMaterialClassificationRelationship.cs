namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMaterialClassificationRelationship 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMaterialClassificationRelationship : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcEntityBase
    {
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty, ZenviNor.FileFormats.Ifc.Interface.Inverse(Selection = typeof(IfcClassificationSelect))]
		public IfcCollection<IfcClassificationSelect> MaterialClassifications {get; set;}
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public IfcMaterial ClassifiedMaterial {get; set;}
    } // Class close
} // Namespace close
