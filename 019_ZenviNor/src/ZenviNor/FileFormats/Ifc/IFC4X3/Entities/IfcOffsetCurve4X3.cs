using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  An OffsetCurve has a basis curve which provides the position (parameter values and shape) of the inner curve.
    ///  The extent and trimming of the basis curve determines also the extent and trimming of the derived curve.  An offset
    ///  curve is used to represent a curve that is derived by a prescribed geometric construction. Various subtypes define
    ///  how the resulting curve is positioned relative to the basis curve.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcOffsetCurve4X3 : IfcCurve4X3
    {
        private IfcCurve4X3 basisCurve;
        [EntityAttribute]
        public IfcCurve4X3 BasisCurve
        {
            get { return basisCurve; }
            set { basisCurve = value; }
        }
    }
}
