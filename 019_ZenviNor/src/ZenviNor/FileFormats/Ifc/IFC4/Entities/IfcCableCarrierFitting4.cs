/*
 * Represents an IFC4 cable carrier fitting as a flow fitting with one extra field. Its predefined
 * type is a nullable enum, stored unchecked, that stays null until set.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcCableCarrierFitting4 : IfcFlowFitting4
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
