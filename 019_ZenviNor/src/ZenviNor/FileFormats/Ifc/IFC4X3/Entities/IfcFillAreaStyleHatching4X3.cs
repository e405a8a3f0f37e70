namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFillAreaStyleHatching4X3 : IfcGeometricRepresentationItem4X3
    {
            private IfcCurveStyle4X3 _hatchLineAppearance;
            private IfcHatchLineDistanceSelect4X3 _startOfNextHatchLine;
            private IfcCartesianPoint4X3 _pointOfReferenceHatchLine;
            private IfcCartesianPoint4X3 _patternStart;
            private IfcPlaneAngleMeasure4X3 _hatchLineAngle;

        /// <summary>
        ///  HatchLineAppearance : IfcCurveStyle
        /// </summary>
        [EntityAttribute]
        public IfcCurveStyle4X3 HatchLineAppearance
        {
            get
            {
                return _hatchLineAppearance;
            }

            set
            {
                _hatchLineAppearance = value;
            }
        }


        /// <summary>
        ///  StartOfNextHatchLine : IfcHatchLineDistanceSelect
        /// </summary>
        [EntityAttribute]
        public IfcHatchLineDistanceSelect4X3 StartOfNextHatchLine
        {
            get
            {
                return _startOfNextHatchLine;
            }

            set
            {
                _startOfNextHatchLine = value;
            }
        }


        /// <summary>
        ///  PointOfReferenceHatchLine : OPTIONAL : IfcCartesianPoint
        /// </summary>
        [EntityAttribute]
        public IfcCartesianPoint4X3 PointOfReferenceHatchLine
        {
            get
            {
                return _pointOfReferenceHatchLine;
            }

            set
            {
                _pointOfReferenceHatchLine = value;
            }
        }


        /// <summary>
        ///  PatternStart : OPTIONAL : IfcCartesianPoint
        /// </summary>
        [EntityAttribute]
        public IfcCartesianPoint4X3 PatternStart
        {
            get
            {
                return _patternStart;
            }

            set
            {
                _patternStart = value;
            }
        }


        /// <summary>
        ///  HatchLineAngle : IfcPlaneAngleMeasure
        /// </summary>
        [EntityAttribute]
        public IfcPlaneAngleMeasure4X3 HatchLineAngle
        {
            get
            {
                return _hatchLineAngle;
            }

            set
            {
                _hatchLineAngle = value;
            }
        }
    }
}
