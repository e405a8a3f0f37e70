using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
	public class IfcStructuralLoadSingleDisplacementDistortion2X3 : IfcStructuralLoadSingleDisplacement2X3
	{
		IfcCurvatureMeasure2X3 fzcs;

		[EntityAttribute]
		public IfcCurvatureMeasure2X3 Distortion { get => (fzcs); set => (fzcs) = value; }
	}

} // namespace
