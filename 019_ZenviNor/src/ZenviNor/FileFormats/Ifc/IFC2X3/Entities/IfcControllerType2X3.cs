using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcControllerType2X3 : IfcDistributionControlElementType2X3
	{
		private IfcControllerTypeEnum2X3? m_predefinedType;

		[EntityAttribute]
		public IfcControllerTypeEnum2X3? PredefinedType
		{
			get
			{
				return m_predefinedType;
			}
			set
			{
				m_predefinedType = value;
			}
		}
	}
}
