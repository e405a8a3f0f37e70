using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcSurfaceStyleLighting4X3 : IfcPresentationItem4X3
{

        //explicit attr
        private IfcColourRgb4X3 geyz = null;
        private IfcColourRgb4X3 geza = null;
        private IfcColourRgb4X3 gezb = null;
        private IfcColourRgb4X3 gezc = null;

		[EntityAttribute]
        public IfcColourRgb4X3 DiffuseTransmissionColour 
		{
			get { return geyz; }
			set { geyz = value; }
		}
		[EntityAttribute]
        public IfcColourRgb4X3 DiffuseReflectionColour 
		{
			get { return geza; }
			set { geza = value; }
		}
		[EntityAttribute]
        public IfcColourRgb4X3 TransmissionColour 
		{
			get { return gezb; }
			set { gezb = value; }
		}
		[EntityAttribute]
        public IfcColourRgb4X3 ReflectanceColour 
		{
			get { return gezc; }
			set { gezc = value; }
		}
}
