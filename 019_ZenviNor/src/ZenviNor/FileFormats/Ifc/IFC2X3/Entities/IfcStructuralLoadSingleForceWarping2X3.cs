using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
	public class IfcStructuralLoadSingleForceWarping2X3 : IfcStructuralLoadSingleForce2X3
	{
		IfcWarpingMomentMeasure2X3 fzcz;

		[EntityAttribute]
		public IfcWarpingMomentMeasure2X3 WarpingMoment { get => (fzcz); set => (fzcz) = value; }
	}

} // namespace
