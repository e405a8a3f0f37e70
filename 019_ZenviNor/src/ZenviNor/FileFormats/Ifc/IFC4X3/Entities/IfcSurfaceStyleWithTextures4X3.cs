using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcSurfaceStyleWithTextures4X3 : IfcPresentationItem4X3
{

        //explicit attr
        private IfcCollection<IfcSurfaceTexture4X3> gezo;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcSurfaceTexture4X3))]
        public IfcCollection<IfcSurfaceTexture4X3> Textures 
		{
			get { return gezo; }
			set { gezo = value; }
		}
}
