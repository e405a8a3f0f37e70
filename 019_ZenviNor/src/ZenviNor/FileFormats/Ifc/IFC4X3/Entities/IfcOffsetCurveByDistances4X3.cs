using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  The curve defines a directional offset from a basis curve. The individual offset values are given for each defining
    ///  points of the basis curve, the resulting offset curve is then interpolated through the individual points. The wording
    ///  'Directional' defines indirectly the way on how the offset curve is measured, for the planar case it is positive when
    ///  the defining curve is rotated 90 degree counter-clockwise and the offset value is then measured along the Y- axis
    ///  of the placement coordinate system of the defining curve.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOffsetCurveByDistances4X3 : IfcOffsetCurve4X3
    {
        private IfcCollection<IfcPointByDistanceExpression4X3> offsetValues;
        private IfcLabel4X3 tag;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPointByDistanceExpression4X3))]
        public IfcCollection<IfcPointByDistanceExpression4X3> OffsetValues
        {
            get { return offsetValues; }
            set { offsetValues = value; }
        }

        [EntityAttribute]
        public IfcLabel4X3 Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
}
