using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcUnitaryControlElementType4 : IfcDistributionControlElementType4
	{
		private Ifc.IFC4.Types.IfcUnitaryControlElementTypeEnum4? predefinedType;

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcUnitaryControlElementTypeEnum4? PredefinedType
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
