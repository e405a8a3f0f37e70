using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDimensionCurve2X3 : IfcAnnotationCurveOccurrence2X3
    {
        #region Xbim Functions

        #region WR21 Dimension Curve Terminator

        private bool IsTerminatorOfThisCurve(IfcTerminatorSymbol2X3 terminator)
        {
            if (terminator.AnnotatedCurve == null)
            {
                return false;
            }

            return terminator.AnnotatedCurve.Equals(this);
        }

        #endregion

        #endregion
	}
}
