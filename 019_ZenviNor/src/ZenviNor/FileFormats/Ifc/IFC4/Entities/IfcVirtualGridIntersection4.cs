using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcVirtualGridIntersection4 : IfcEntityBase
	{
		private IfcCollection<IfcGridAxis4> intersectingAxes;

		private IfcCollection<Ifc.IFC4.Types.IfcLengthMeasure4> offsetDistances;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcGridAxis4))]
		public IfcCollection<IfcGridAxis4> IntersectingAxes
		{
			get
			{
				return intersectingAxes;
			}
			set
			{
				intersectingAxes = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(Ifc.IFC4.Types.IfcLengthMeasure4))]
		public IfcCollection<Ifc.IFC4.Types.IfcLengthMeasure4> OffsetDistances
		{
			get
			{
				return offsetDistances;
			}
			set
			{
				offsetDistances = value;
			}
		}
	}
}
