using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStair : IfcBuildingElement
	{
		private System.Nullable<IfcStairTypeEnum> shapeType;

		[zkb]
		public System.Nullable<IfcStairTypeEnum> ShapeType
		{
			get
			{
				return shapeType;
			}
			set
			{
				shapeType = value;
			}
		}
	}
}
