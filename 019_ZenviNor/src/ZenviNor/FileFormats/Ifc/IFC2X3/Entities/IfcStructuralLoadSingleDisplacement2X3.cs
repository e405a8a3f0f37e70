using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
	public class IfcStructuralLoadSingleDisplacement2X3 : IfcStructuralLoadStatic2X3
	{
		IfcLengthMeasure2X3 fzcm;

		[EntityAttribute]
		public IfcLengthMeasure2X3 DisplacementX { get => (fzcm); set => (fzcm) = value; }

        IfcLengthMeasure2X3 fzcn;

		[EntityAttribute]
		public IfcLengthMeasure2X3 DisplacementY { get => (fzcn); set => (fzcn) = value; }

        IfcLengthMeasure2X3 fzco;

		[EntityAttribute]
		public IfcLengthMeasure2X3 DisplacementZ { get => (fzco); set => (fzco) = value; }

        IfcPlaneAngleMeasure2X3 fzcp;

		[EntityAttribute]
		public IfcPlaneAngleMeasure2X3 RotationalDisplacementRX { get => (fzcp); set => (fzcp) = value; }

        IfcPlaneAngleMeasure2X3 fzcq;

		[EntityAttribute]
		public IfcPlaneAngleMeasure2X3 RotationalDisplacementRY { get => (fzcq); set => (fzcq) = value; }

        IfcPlaneAngleMeasure2X3 fzcr;

		[EntityAttribute]
		public IfcPlaneAngleMeasure2X3 RotationalDisplacementRZ { get => (fzcr); set => (fzcr) = value; }
	}

} // namespace
