using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSanitaryTerminalType4X3 : IfcFlowTerminalType4X3
    {
		private IfcSanitaryTerminalTypeEnum4X3? predefinedType;

		[EntityAttribute]
		public IfcSanitaryTerminalTypeEnum4X3? PredefinedType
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
