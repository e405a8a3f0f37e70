using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An IfcConstructionEquipmentResource is a specialised IfcConstructionResource that represents a resource that generally comprises self contained pieces of mechanized equipment such as cranes, excavators, etc. This may be used by a construction product to represent these types of resource, where only typical resource information is recorded, or it may be used within construction scheduling or costing applications to represent the goods assigned to a specific construction task. 
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConstructionEquipmentResource.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionEquipmentResource4X3 : IfcConstructionResource4X3
	{		
		/// <summary>
		/// Nullable so an equipment resource with no predefined type keeps null, kept apart from
		/// any declared enum member.
		/// </summary>
		private IfcConstructionEquipmentResourceTypeEnum4X3? _predefinedType;
		/// <summary>
		/// PredefinedType is a type information about the construction equipment resource that is required to use this entity with Entity- and ObjectTypes.
		/// </summary>
		[EntityAttribute]
		public IfcConstructionEquipmentResourceTypeEnum4X3? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; }} 
	}
}
