namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMaterialConstituent 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMaterialConstituent : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialDefinition
    {
	    /// <summary>
	    /// OPTIONAL IfcLabel [0..1]
	    /// The name by which the constituent is known.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Name {get; set;}
	    /// <summary>
	    /// OPTIONAL IfcText [0..1]
	    /// An article that describes the constituent in more detail than the Name attribute.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText Description {get; set;}
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public IfcMaterial Material {get; set;}
	    /// <summary>
	    /// The fraction of the Material within the constituent set.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure Fraction {get; set;}
	    /// <summary>
	    /// OPTIONAL IfcLabel [0..1]
	    /// An optional label allowing for categorization according to a given understanding between the exchange parties.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Category {get; set;}
    } // Class close
} // Namespace close
