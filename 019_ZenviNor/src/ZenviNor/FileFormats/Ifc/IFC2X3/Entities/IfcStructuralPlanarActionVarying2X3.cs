using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
	public class IfcStructuralPlanarActionVarying2X3 : IfcStructuralPlanarAction2X3
	{
		IfcShapeAspect2X3 fzdg;

		[EntityAttribute]
		public IfcShapeAspect2X3 VaryingAppliedLoadLocation { get => (fzdg); set => (fzdg) = value; }

        IfcCollection<IfcStructuralLoad2X3> fzdh;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcStructuralLoad2X3))]
		public IfcCollection<IfcStructuralLoad2X3> SubsequentAppliedLoads { get => (fzdh); set => (fzdh) = value; }
	}

} // namespace
