using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcFillAreaStyle4 : IfcPresentationStyle4
	{
		private IfcCollection<IfcFillStyleSelect4> fillStyles;

		private IfcBoolean4 modelorDraughting;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcFillStyleSelect4))]
		public IfcCollection<IfcFillStyleSelect4> FillStyles
		{
			get
			{
				return fillStyles;
			}
			set
			{
				fillStyles = value;
			}
		}

		[EntityAttribute]
		public IfcBoolean4 ModelorDraughting
		{
			get
			{
				return modelorDraughting;
			}
			set
			{
				modelorDraughting = value;
			}
		}
	}
}
