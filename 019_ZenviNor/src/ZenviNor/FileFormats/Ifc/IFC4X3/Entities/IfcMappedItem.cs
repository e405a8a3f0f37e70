namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// Entity: IfcMappedItem 
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    public class IfcMappedItem : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRepresentationItem, ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces.IMappedItem, ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces.IfcMetadataHelper, ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces.IIfcEntity, ZenviNor.FileFormats.Ifc.Interface.IDrawingEntity
    {
		/// <summary>
		/// The actual parameters required to transform from the referenced IfcRepresentationMap.MappedRepresentation (through the MappingSource attribute) into the current context.
		/// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public IfcCartesianTransformationOperator MappingTarget {get; set;}

		ICartesianTransformationOperator ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces.IMappedItem.GetMappingTarget() { return MappingTarget; }
	    /// <summary>
	    /// Specifies the referenced IfcRepresentationMap, that defines the common definition of the mapped representation.
	    /// </summary>
		[ZenviNor.FileFormats.Ifc.Interface.EntityProperty]
		public IfcRepresentationMap MappingSource {get; set;}

		IRepresentationMap ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces.IMappedItem.GetMappingSource() { return MappingSource; }
    } // Class close
} // Namespace close
