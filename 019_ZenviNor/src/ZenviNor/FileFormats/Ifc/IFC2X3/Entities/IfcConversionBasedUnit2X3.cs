using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcConversionBasedUnit2X3 : IfcNamedUnit2X3
	{
		private IfcLabel2X3 m_name;

		private IfcMeasureWithUnit2X3 m_conversionFactor;

		[EntityAttribute]
		public IfcLabel2X3 Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		[EntityAttribute]
		public IfcMeasureWithUnit2X3 ConversionFactor
		{
			get
			{
				return m_conversionFactor;
			}
			set
			{
				m_conversionFactor = value;
			}
		}
	}
}
