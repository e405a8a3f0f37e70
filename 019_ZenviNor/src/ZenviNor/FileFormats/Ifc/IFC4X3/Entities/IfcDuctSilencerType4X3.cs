/*
 * Gives IfcFlowTreatmentDeviceType4X3 a nullable predefined type of the same enum that
 * IfcDuctSilencer4X3 uses. It is stored directly in its field and is null until a caller assigns
 * it.
 */
using V = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
#pragma warning disable CS1591

	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcDuctSilencerType4X3 : IfcFlowTreatmentDeviceType4X3
	{
		private V::IfcDuctSilencerTypeEnum4X3? predefinedType;
		[EntityAttribute]
		public V::IfcDuctSilencerTypeEnum4X3? PredefinedType { get => predefinedType;  set => predefinedType = value; }
	}
}
#pragma warning restore CS1591
