using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcWallType4 : IfcBuildingElementType4
	{
		private Ifc.IFC4.Types.IfcWallTypeEnum4? predefinedType;

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcWallTypeEnum4? PredefinedType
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
