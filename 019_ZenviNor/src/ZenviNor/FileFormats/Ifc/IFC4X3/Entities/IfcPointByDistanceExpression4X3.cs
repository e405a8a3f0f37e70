using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>PointByDistanceExpression</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPointByDistanceExpression4X3 : IfcPoint4X3
    {
        private IfcCurveMeasureSelect4X3 _distanceAlong;
        private IfcLengthMeasure4X3 _offsetLateral;
        private IfcLengthMeasure4X3 _offsetVertical;
        private IfcLengthMeasure4X3 _offsetLongitudinal;
        private IfcCurve4X3 _basisCurve;

        /// <summary>DistanceAlong attribute.</summary>

        [EntityAttribute]
        public IfcCurveMeasureSelect4X3 DistanceAlong
        {
            get { return _distanceAlong; }
            set { _distanceAlong = value; }
        }

        /// <summary>OffsetLateral attribute.</summary>

        [EntityAttribute]
        public IfcLengthMeasure4X3 OffsetLateral
        {
            get { return _offsetLateral; }
            set { _offsetLateral = value; }
        }

        /// <summary>OffsetVertical attribute.</summary>

        [EntityAttribute]
        public IfcLengthMeasure4X3 OffsetVertical
        {
            get { return _offsetVertical; }
            set { _offsetVertical = value; }
        }

        /// <summary>OffsetLongitudinal attribute.</summary>

        [EntityAttribute]
        public IfcLengthMeasure4X3 OffsetLongitudinal
        {
            get { return _offsetLongitudinal; }
            set { _offsetLongitudinal = value; }
        }

        /// <summary>BasisCurve attribute.</summary>

        [EntityAttribute]
        public IfcCurve4X3 BasisCurve
        {
            get { return _basisCurve; }
            set { _basisCurve = value; }
        }
    }
}
