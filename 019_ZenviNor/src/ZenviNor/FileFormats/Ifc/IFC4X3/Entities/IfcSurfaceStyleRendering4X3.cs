using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcSurfaceStyleRendering4X3 : IfcSurfaceStyleShading4X3
{

        //explicit attr
        private IfcColourOrFactor4X3 gezf = null;
        private IfcColourOrFactor4X3 gezg = null;
        private IfcColourOrFactor4X3 gezh = null;
        private IfcColourOrFactor4X3 gezi = null;
        private IfcColourOrFactor4X3 gezj = null;
        private IfcSpecularHighlightSelect4X3 gezk = null;
        private IfcReflectanceMethodEnum4X3? gezl = null;

		[EntityAttribute]
        public IfcColourOrFactor4X3 DiffuseColour 
		{
			get { return gezf; }
			set { gezf = value; }
		}
		[EntityAttribute]
        public IfcColourOrFactor4X3 TransmissionColour 
		{
			get { return gezg; }
			set { gezg = value; }
		}
		[EntityAttribute]
        public IfcColourOrFactor4X3 DiffuseTransmissionColour 
		{
			get { return gezh; }
			set { gezh = value; }
		}
		[EntityAttribute]
        public IfcColourOrFactor4X3 ReflectionColour 
		{
			get { return gezi; }
			set { gezi = value; }
		}
		[EntityAttribute]
        public IfcColourOrFactor4X3 SpecularColour 
		{
			get { return gezj; }
			set { gezj = value; }
		}
		[EntityAttribute]
        public IfcSpecularHighlightSelect4X3 SpecularHighlight 
		{
			get { return gezk; }
			set { gezk = value; }
		}
		[EntityAttribute]
        public IfcReflectanceMethodEnum4X3? ReflectanceMethod 
		{
			get { return gezl; }
			set { gezl = value; }
		}
}
