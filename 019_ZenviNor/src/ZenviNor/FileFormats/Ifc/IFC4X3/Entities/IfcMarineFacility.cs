namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMarineFacility 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMarineFacility : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFacility
    {
		/// <summary>
		/// Identifies the predefined types of an offshore marine object from which the type required may be set.
		/// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public System.Nullable<IfcMarineFacilityTypeEnum> PredefinedType {get; set;}
    } // Class close
} // Namespace close
