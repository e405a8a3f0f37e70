using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An IfcConstructionMaterialResource is a specialised IfcConstructionResource that represents a resource that generally comprises goods that are consumed by the construction task, for example wood, steel, concrete, etc. This may be used by a construction product to represent these types of resource, where only typical resource information is recorded, or it may be used within construction scheduling or costing applications to represent the goods assigned to a specific construction task. 
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConstructionMaterialResource.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionMaterialResource4X3 : IfcConstructionResource4X3
	{		
		/// <summary>
		/// Nullable so a material resource with no predefined type stays null instead of taking the
		/// enum's default member.
		/// </summary>
		private IfcConstructionMaterialResourceTypeEnum4X3? _predefinedType;
		/// <summary>
		/// PredefinedType is a type information about the construction material resource that is required to use this entity with Entity- and ObjectTypes.
		/// </summary>
		[EntityAttribute]
		public IfcConstructionMaterialResourceTypeEnum4X3? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; }} 
	}
}
