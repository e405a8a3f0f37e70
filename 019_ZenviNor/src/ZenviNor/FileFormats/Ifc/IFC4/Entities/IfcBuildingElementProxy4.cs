/*
 * Represents an IFC4 building element proxy, adding one optional field to IfcBuildingElement4: a
 * predefined type held as a nullable enum, which is null when no type has been given.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBuildingElementProxy4 : IfcBuildingElement4
	{
		private IfcBuildingElementProxyTypeEnum4? predefinedType;

		[EntityAttribute]
		public IfcBuildingElementProxyTypeEnum4? PredefinedType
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
