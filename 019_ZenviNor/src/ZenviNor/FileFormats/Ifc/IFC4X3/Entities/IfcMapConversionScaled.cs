namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMapConversionScaled 
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMapConversionScaled : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMapConversion
    {
	    /// <summary>
	    /// IfcReal [1...1]
	    /// Scaling factor along the x-axis.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal FactorX {get; set;}
	    /// <summary>
	    /// IfcReal [1...1]
	    /// Scaling factor along the y-axis.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal FactorY {get; set;}
	    /// <summary>
	    /// IfcReal [1...1]
	    /// Scaling factor along the z-axis.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal FactorZ {get; set;}
    } // Class close
} // Namespace close
