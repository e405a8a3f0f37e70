using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStairFlightType : IfcBuildingElementType
	{
		private System.Nullable<IfcStairFlightTypeEnum> predefinedType;

		[zkb]
		public System.Nullable<IfcStairFlightTypeEnum> PredefinedType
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
