using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcSurfaceStyleRefraction4X3 : IfcPresentationItem4X3
{

        //explicit attr
        private IfcReal4X3 gezd = null;
        private IfcReal4X3 geze = null;

		[EntityAttribute]
        public IfcReal4X3 RefractionIndex 
		{
			get { return gezd; }
			set { gezd = value; }
		}
		[EntityAttribute]
        public IfcReal4X3 DispersionFactor 
		{
			get { return geze; }
			set { geze = value; }
		}
}
