using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcValve4 : IfcFlowController4
	{
		private Ifc.IFC4.Types.IfcValveTypeEnum4? predefinedType;

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcValveTypeEnum4? PredefinedType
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
