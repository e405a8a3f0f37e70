using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcSectionedSolidHorizontal4X3 : IfcSectionedSolid4X3
    {
		private IfcCollection<IfcAxis2PlacementLinear4X3> crossSectionPositions;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcAxis2PlacementLinear4X3))]
		public IfcCollection<IfcAxis2PlacementLinear4X3> CrossSectionPositions
		{
			get
			{
				return crossSectionPositions;
			}
			set
			{
				crossSectionPositions = value;
			}
		}
	}
}
