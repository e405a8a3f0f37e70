/*
 * Extends IfcFlowSegment4X3 with a single nullable predefined-type enum held in its own private
 * field. On a new instance it stays null until a caller sets it.
 */
using V = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
#pragma warning disable CS1591

	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcDuctSegment4X3 : IfcFlowSegment4X3
	{
		private V::IfcDuctSegmentTypeEnum4X3? predefinedType;
		[EntityAttribute]
		public V::IfcDuctSegmentTypeEnum4X3? PredefinedType { get => predefinedType;  set => predefinedType = value; }
	}
}
#pragma warning restore CS1591
