using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcTerminatorSymbol2X3 : IfcAnnotationSymbolOccurrence2X3
    {
        private IfcAnnotationCurveOccurrence2X3 annotatedCurve;

        [EntityAttribute]
				public IfcAnnotationCurveOccurrence2X3 AnnotatedCurve
        {
            get
            {
	            return annotatedCurve;
            }
            set 
            {
	            annotatedCurve = value;
            }
        }
    }
}
