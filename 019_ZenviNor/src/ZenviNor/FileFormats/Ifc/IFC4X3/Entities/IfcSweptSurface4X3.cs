using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcSweptSurface4X3 : IfcSurface4X3
{

        //explicit attr
        private IfcProfileDef4X3 gfae = null;
        private IfcAxis2Placement3D4X3 gfaf = null;

		[EntityAttribute]
        public IfcProfileDef4X3 SweptCurve 
		{
			get { return gfae; }
			set { gfae = value; }
		}
		[EntityAttribute]
        public IfcAxis2Placement3D4X3 Position 
		{
			get { return gfaf; }
			set { gfaf = value; }
		}
}
