namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMaterialLayer 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMaterialLayer : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialDefinition
    {
	    /// <summary>
	    /// OPTIONAL IfcMaterial [0..1]
	    /// Reference to the material indicating the material of this layer.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public IfcMaterial Material {get; set;}
	    /// <summary>
	    /// IfcNonNegativeLengthMeasure [1...1]
	    /// The thickness of the layer in terms of length.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure LayerThickness {get; set;}
	    /// <summary>
	    /// Identifies whether the material layer is ventilated or not.  If it is ventilated a value of IfcLogicalEnum.TRUE shall be used, otherwise a value of IfcLogicalEnum.FALSE shall be used.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLogical IsVentilated {get; set;}
	    /// <summary>
	    /// OPTIONAL IfcLabel [0..1]
	    /// The name of the material layer.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Name {get; set;}
	    /// <summary>
	    /// OPTIONAL IfcText [0..1]
	    /// An articled that describes the material layer in more detail than the Name attribute.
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
	    /// <summary>
	    /// OPTIONAL IfcInteger [0..1]
	    /// A ranking order of the layer in a set of related material layers on the material layer set.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger Priority {get; set;}
    } // Class close
} // Namespace close
