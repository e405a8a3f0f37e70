using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcSurfaceStyle4X3 : IfcPresentationStyle4X3
{

        //explicit attr
        private IfcSurfaceSide4X3? geyx = null;
        private IfcCollection<IfcSurfaceStyleElementSelect4X3> geyy;

		[EntityAttribute]
        public IfcSurfaceSide4X3? Side 
		{
			get { return geyx; }
			set { geyx = value; }
		}
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcSurfaceStyleElementSelect4X3))]
        public IfcCollection<IfcSurfaceStyleElementSelect4X3> Styles 
		{
			get { return geyy; }
			set { geyy = value; }
		}
}
