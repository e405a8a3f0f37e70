using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRectangularTrimmedSurface4X3 : IfcBoundedSurface4X3
	{
		private IfcSurface4X3 basisSurface;
		private IfcParameterValue4X3 u1;
		private IfcParameterValue4X3 v1;
		private IfcParameterValue4X3 u2;
		private IfcParameterValue4X3 v2;
		private IfcBoolean4X3 usense;
		private IfcBoolean4X3 vsense;
		[EntityAttribute] public IfcSurface4X3 BasisSurface { get { return basisSurface; } set { basisSurface = value; } }
		[EntityAttribute] public IfcParameterValue4X3 U1 { get { return u1; } set { u1 = value; } }
		[EntityAttribute] public IfcParameterValue4X3 V1 { get { return v1; } set { v1 = value; } }
		[EntityAttribute] public IfcParameterValue4X3 U2 { get { return u2; } set { u2 = value; } }
		[EntityAttribute] public IfcParameterValue4X3 V2 { get { return v2; } set { v2 = value; } }
		[EntityAttribute] public IfcBoolean4X3 Usense { get { return usense; } set { usense = value; } }
		[EntityAttribute] public IfcBoolean4X3 Vsense { get { return vsense; } set { vsense = value; } }
	}
}
