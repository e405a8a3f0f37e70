using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcWasteTerminalType4 : IfcFlowTerminalType4
	{
		private Ifc.IFC4.Types.IfcWasteTerminalTypeEnum4? predefinedType;

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcWasteTerminalTypeEnum4? PredefinedType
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
