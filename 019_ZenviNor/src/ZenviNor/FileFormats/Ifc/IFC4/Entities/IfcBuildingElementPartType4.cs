/*
 * The type-level counterpart of IfcBuildingElementPart4. It uses the same
 * IfcBuildingElementPartTypeEnum4, so a part occurrence and its type can carry matching values.
 * The nullable field stays null until assigned.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBuildingElementPartType4 : IfcElementComponentType4
	{
		private IfcBuildingElementPartTypeEnum4? predefinedType;

		[EntityAttribute]
		public IfcBuildingElementPartTypeEnum4? PredefinedType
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
