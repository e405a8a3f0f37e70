using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCostValue2X3 : IfcAppliedValue2X3
	{
		private IfcLabel2X3 m_costType;

		private IfcText2X3 m_condition;

		[EntityAttribute]
		public IfcLabel2X3 CostType
		{
			get
			{
				return m_costType;
			}
			set
			{
				m_costType = value;
			}
		}

		[EntityAttribute]
		public IfcText2X3 Condition
		{
			get
			{
				return m_condition;
			}
			set
			{
				m_condition = value;
			}
		}
	}
}
