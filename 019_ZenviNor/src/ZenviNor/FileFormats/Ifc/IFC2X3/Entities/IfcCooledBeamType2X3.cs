using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCooledBeamType2X3 : IfcEnergyConversionDeviceType2X3
	{
		private IfcCooledBeamTypeEnum2X3? m_predefinedType;

		[EntityAttribute]
		public IfcCooledBeamTypeEnum2X3? PredefinedType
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
