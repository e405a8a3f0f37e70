namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMaterialConstituentSet 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMaterialConstituentSet : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialDefinition
    {
	    /// <summary>
	    /// OPTIONAL IfcLabel [0..1]
	    /// The name by which the constituent set is known.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Name {get; set;}
	    /// <summary>
	    /// OPTIONAL IfcText [0..1]
	    /// An article that describes the constituent set in more detail than the Name attribute.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText Description {get; set;}
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty, ZenviNor.FileFormats.Ifc.Interface.Inverse(Selection = typeof(IfcMaterialConstituent))]
		public IfcCollection<IfcMaterialConstituent> MaterialConstituents {get; set;}
    } // Class close
} // Namespace close
