using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRationalBSplineSurfaceWithKnots4X3 : IfcBSplineSurfaceWithKnots4X3
	{
		private IfcCollection2D<IfcReal4X3> weightsData;
		[EntityAttribute] [TypeReference(TargetType = typeof(IfcReal4X3))] public IfcCollection2D<IfcReal4X3> WeightsData { get { return weightsData; } set { weightsData = value; } }
	}
}
