namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMaterial 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMaterial : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialDefinition
    {
	    /// <summary>
	    /// IfcLabel [1...1]
	    /// The name by which the material is known.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Name {get; set;}
	    /// <summary>
	    /// OPTIONAL IfcText [0..1]
	    /// An article that describes the material in more detail than the Name attribute.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText Description {get; set;}
	    /// <summary>
	    /// OPTIONAL IfcLabel [0..1]
	    /// An optional label allowing for categorization according to a given understanding between the exchange parties.
	    /// NOTE  The possible values are therefore determined by the allowed values in the concept dictionary of the exchange procedure.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Category {get; set;}
    } // Class close
} // Namespace close
