using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
	public class IfcStructuralPlanarAction2X3 : IfcStructuralAction2X3
	{
		IfcProjectedOrTrueLengthEnum2X3? fzdf;

		[EntityAttribute]
		public IfcProjectedOrTrueLengthEnum2X3? ProjectedOrTrue { get => (fzdf); set => (fzdf) = value; }
	}

} // namespace
