using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcSurfaceStyleShading4X3 : IfcPresentationItem4X3
{

        //explicit attr
        private IfcColourRgb4X3 gezm = null;
        private IfcNormalisedRatioMeasure4X3 gezn = null;

		[EntityAttribute]
        public IfcColourRgb4X3 SurfaceColour 
		{
			get { return gezm; }
			set { gezm = value; }
		}
		[EntityAttribute]
        public IfcNormalisedRatioMeasure4X3 Transparency 
		{
			get { return gezn; }
			set { gezn = value; }
		}
}
