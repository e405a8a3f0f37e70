using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGrid4X3 : IfcPositioningElement4X3
	{
		private IfcCollection<IfcGridAxis4X3> uAxes;

		private IfcCollection<IfcGridAxis4X3> vAxes;

		private IfcCollection<IfcGridAxis4X3> wAxes;

		private IfcGridTypeEnum4X3? predefinedType;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcGridAxis4X3))]
		public IfcCollection<IfcGridAxis4X3> UAxes
		{
			get
			{
				return uAxes;
			}
			set
			{
				uAxes = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcGridAxis4X3))]
		public IfcCollection<IfcGridAxis4X3> VAxes
		{
			get
			{
				return vAxes;
			}
			set
			{
				vAxes = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcGridAxis4X3))]
		public IfcCollection<IfcGridAxis4X3> WAxes
		{
			get
			{
				return wAxes;
			}
			set
			{
				wAxes = value;
			}
		}

		[EntityAttribute]
		public IfcGridTypeEnum4X3? PredefinedType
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
