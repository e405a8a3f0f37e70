using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An IfcConstructionEquipmentResourceType defines a standardized type of an <strong>IfcConstructionEquipmentResource</strong>.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConstructionEquipmentResourceType.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConstructionEquipmentResourceType4X3 : IfcConstructionResourceType4X3
	{		
		/// <summary>
		/// Nullable; a type object without a predefined type stays null rather than defaulting to a
		/// listed equipment kind.
		/// </summary>
		private IfcConstructionEquipmentResourceTypeEnum4X3? _predefinedType;
		/// <summary>
		/// Identifies the predefined types of a construction equipment resource (such as crane or excavator) from which the type required may be set.
		/// </summary>
		[EntityAttribute]
		public IfcConstructionEquipmentResourceTypeEnum4X3? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; }} 
	}
}
