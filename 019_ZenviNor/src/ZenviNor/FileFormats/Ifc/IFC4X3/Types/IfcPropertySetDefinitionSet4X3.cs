/*
 * Wraps an IfcCollection of IfcPropertySetDefinition4X3 entities as an IIfcType. The using
 * directive brings in the Entities namespace that holds that element type.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcPropertySetDefinitionSet4X3 : global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IIfcType
{
	private IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertySetDefinition4X3> innerValue;

	/// <summary>
	/// TypeReference attaches the element type to Value as metadata that reflection-based code can
	/// read.
	/// </summary>
	[global::TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertySetDefinition4X3))]
	public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertySetDefinition4X3> Value
	{
		get
		{
			return innerValue;
		}
		set
		{
			innerValue = value;
		}
	}
}
