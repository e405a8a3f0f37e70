using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSectionedSurface4X3 : IfcSurface4X3
    {
		private IfcCurve4X3 directrix;

		private IfcCollection<IfcAxis2PlacementLinear4X3> crossSectionPositions;

		private IfcCollection<IfcProfileDef4X3> crossSections;

		[EntityAttribute]
		public IfcCurve4X3 Directrix
		{
			get
			{
				return directrix;
			}
			set
			{
				directrix = value;
			}
		}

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

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcProfileDef4X3))]
		public IfcCollection<IfcProfileDef4X3> CrossSections
		{
			get
			{
				return crossSections;
			}
			set
			{
				crossSections = value;
			}
		}
	}
}
