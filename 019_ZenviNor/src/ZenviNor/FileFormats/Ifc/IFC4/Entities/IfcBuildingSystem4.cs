/*
 * Extends IfcSystem4 for IFC4 building systems with an optional predefined type and a long name.
 * Both are stored without checks. PredefinedType is a nullable enum whose null value means no type
 * was given.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBuildingSystem4 : IfcSystem4
	{
		private IfcBuildingSystemTypeEnum4? predefinedType;

		private IfcLabel4 longName;

		[EntityAttribute]
		public IfcBuildingSystemTypeEnum4? PredefinedType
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

		[EntityAttribute]
		public IfcLabel4 LongName
		{
			get
			{
				return longName;
			}
			set
			{
				longName = value;
			}
		}
	}
}
