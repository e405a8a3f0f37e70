using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcRampFlightType2X3 : IfcBuildingElementType2X3
	{
		private IfcRampFlightTypeEnum2X3? predefinedType;
		
		
		[EntityAttribute]
		public IfcRampFlightTypeEnum2X3? PredefinedType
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
