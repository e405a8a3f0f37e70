using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcSweptDiskSolidPolygonal4X3 : IfcSweptDiskSolid4X3
{

        //explicit attr
        private IfcNonNegativeLengthMeasure4X3 gfad = null;

		[EntityAttribute]
        public IfcNonNegativeLengthMeasure4X3 FilletRadius 
		{
			get { return gfad; }
			set { gfad = value; }
		}
}
