using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcSegment4X3 : IfcGeometricRepresentationItem4X3
    {
		private IfcTransitionCode4X3? transition;

		[EntityAttribute]
		public IfcTransitionCode4X3? Transition
		{
			get
			{
				return transition;
			}
			set
			{
				transition = value;
			}
		}
	}
}
