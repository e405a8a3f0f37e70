using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
	public class IfcStructuralLoadSingleForce2X3 : IfcStructuralLoadStatic2X3
	{
		IfcForceMeasure2X3 fzct;

		[EntityAttribute]
		public IfcForceMeasure2X3 ForceX { get => (fzct); set => (fzct) = value; }

        IfcForceMeasure2X3 fzcu;

		[EntityAttribute]
		public IfcForceMeasure2X3 ForceY { get => (fzcu); set => (fzcu) = value; }

        IfcForceMeasure2X3 fzcv;

		[EntityAttribute]
		public IfcForceMeasure2X3 ForceZ { get => (fzcv); set => (fzcv) = value; }

        IfcTorqueMeasure2X3 fzcw;

		[EntityAttribute]
		public IfcTorqueMeasure2X3 MomentX { get => (fzcw); set => (fzcw) = value; }

        IfcTorqueMeasure2X3 fzcx;

		[EntityAttribute]
		public IfcTorqueMeasure2X3 MomentY { get => (fzcx); set => (fzcx) = value; }

        IfcTorqueMeasure2X3 fzcy;

		[EntityAttribute]
		public IfcTorqueMeasure2X3 MomentZ { get => (fzcy); set => (fzcy) = value; }
	}

} // namespace
