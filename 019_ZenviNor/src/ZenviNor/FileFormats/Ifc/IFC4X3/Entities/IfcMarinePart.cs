namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMarinePart 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMarinePart : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFacilityPart
    {
		/// <summary>
		/// Identifies the predefined types of an offshore marine object from which the type required may be set.
		/// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public System.Nullable<IfcMarinePartTypeEnum> PredefinedType {get; set;}
    } // Class close
} // Namespace close
