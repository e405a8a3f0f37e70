/*
 * The type-level counterpart of IfcCableCarrierFitting4. Both use IfcCableCarrierFittingTypeEnum4,
 * so an occurrence and its type can hold matching predefined values. Null means none was set.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcCableCarrierFittingType4 : IfcFlowFittingType4
	{
		private IfcCableCarrierFittingTypeEnum4? predefinedType;

		[EntityAttribute]
		public IfcCableCarrierFittingTypeEnum4? PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}
	}
}
