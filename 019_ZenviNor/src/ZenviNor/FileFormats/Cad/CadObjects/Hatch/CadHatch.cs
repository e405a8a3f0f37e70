using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;

#if !SILVERLIGHT
using System.Runtime.InteropServices;
#endif
namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// Represents the Hatch entity.
    /// </summary>
    [ComVisible(false)]
    public class CadHatch : CadExtrudedEntityBase
    {
        public CadHatch() : base()
        {
        }

        public override CadEntityTypeName TypeName
        {
            get { return CadEntityTypeName.HATCH; }
        }

        private List<Cad2DPoint> seedPoints;
        private List<Cad2DPoint> fitPoints;
        private List<CadHatchBoundaryPathContainer> boundaryPaths;
        private List<CadHatchPatternData> patternDefinitions;
        private List<CadReservedForFutureValues> reservedForFutureValues;
        internal int gradientColorsType = int.MinValue;
        internal int zeroIsReserved = int.MinValue;
        internal double gradientColorTint = double.NaN;
        internal double gradientDefinition = double.NaN;
        internal double gradientRotationAngle = double.NaN;
        internal int gradientType = int.MinValue;
        internal int solidOrGradient = int.MinValue;
        private int numberOfBoundaries;
        private short numberOfPatternDefinitions;
        private int numberOfSeedPoints;
        internal double hatchAngle = double.NaN;
        private string hatchString;
        private short associativeFlag;
        private short boundaryAnnotation;
        private double elevation;
        private short hatchPatternType;
        private short hatchStyle;
        private int ignoredBoundaries;
        internal short hatchPatternDoubleFlag = short.MinValue;
        private double offsetVector;
        private short patternFillColor;
        private string patternName;
        private Cad2DPoint startTangent;
        private Cad2DPoint endTangent;
        private short solidFillFlag; 
        internal double hatchScaleOrSpacing = double.NaN;
        internal double pixelSize = double.NaN;

        /// <summary>
        /// Gets or sets the object's ExtrusionDirection.
        /// It holds group codes 210, 220, 230
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230,
            CadParameterType.Optional, "AcDbHatch", false)]
        public override Cad3DPoint ExtrusionDirection
        {
            get
            {
                return base.ExtrusionDirection;
            }

            set
            {
                base.ExtrusionDirection = value;
            }
        }

        public List<CadReservedForFutureValues> ReservedForFutureValues
        {
            get
            {
                if (reservedForFutureValues == null) reservedForFutureValues = new List<CadReservedForFutureValues>();
                return reservedForFutureValues;
            }

            set
            {
                reservedForFutureValues = value;
            }
        }

        /// <summary>
        /// Gets or sets hatch string.
        /// It holds group code 470
        /// </summary>
        [CadString(CadEntityAttribute.Cad470, CadParameterType.Optional,
            "AcDbHatch")]
        public string HatchString
        {
            get
            {
                return hatchString;
            }

            set
            {
                hatchString = value;
            }
        }

        /// <summary>
        /// Gets or sets zero is reserved.
        /// It holds group code 451
        /// </summary>
        [CadInt(CadEntityAttribute.Cad451, CadParameterType.Optional, "AcDbHatch", HasDefaultValue = true)]
        public int ZeroIsReserved
        {
            get { return zeroIsReserved == int.MinValue ? 0 : zeroIsReserved; }
            set { zeroIsReserved = value; }
        }

        /// <summary>
        /// Gets or sets associative flag.
        /// It holds group code 71
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbHatch")]
        public short AssociativeFlag
        {
            get
            {
                return associativeFlag;
            }

            set
            {
                associativeFlag = value;
            }
        }

        /// <summary>
        /// Gets or sets boundary annotation.
        /// It holds group code 73
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.MustHave, "AcDbHatch")]
        public short BoundaryAnnotation
        {
            get
            {
                return boundaryAnnotation;
            }

            set
            {
                boundaryAnnotation = value;
            }
        }

        public List<CadHatchBoundaryPathContainer> BoundaryPaths
        {
            get
            {
                if (boundaryPaths == null) boundaryPaths = new List<CadHatchBoundaryPathContainer>();
                return boundaryPaths;
            }

            set
            {
                boundaryPaths = value;
            }
        }

        /// <summary>
        /// Gets or sets elevation.
        /// It holds group code 30
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbHatch")]
        public double Elevation
        {
            get
            {
                return elevation;
            }

            set
            {
                elevation = value;
            }
        }

        /// <summary>
        /// Gets or sets gradient color tint.
        /// It holds group code 462
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad462, CadParameterType.Optional, "AcDbHatch", HasDefaultValue = true)]
        public double GradientColorTint
        {
            get { return double.IsNaN(gradientColorTint) ? 0.00 : gradientColorTint; }
            set { gradientColorTint = value; }
        }

        /// <summary>
        /// Gets or sets gradient colors type.
        /// It holds group code 453
        /// </summary>
        [CadInt(CadEntityAttribute.Cad453, CadParameterType.Optional, "AcDbHatch", HasDefaultValue = true)]
        public int GradientColorsType 
        {
            get { return gradientColorsType == int.MinValue ? 0 : gradientColorsType; }
            set
            {
                gradientColorsType = value;
            }
        }

        /// <summary>
        /// Gets or sets gradient definition.
        /// It holds group code 461
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad461, CadParameterType.Optional, "AcDbHatch", HasDefaultValue = true)]
        public double GradientDefinition
        {
            get { return double.IsNaN(gradientDefinition) ? 0.00 : gradientDefinition; }
            set { gradientDefinition = value; }
        }

        /// <summary>
        /// Gets or sets gradient rotation angle.
        /// It holds group code 460
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad460, CadParameterType.Optional, "AcDbHatch", HasDefaultValue = true)]
        public double GradientRotationAngle
        {
            get { return double.IsNaN(gradientRotationAngle) ? 0.00 : gradientRotationAngle; }
            set { gradientRotationAngle = value; }
        }

        /// <summary>
        /// Gets or sets gradient type.
        /// It holds group code 452
        /// </summary>
        [CadInt(CadEntityAttribute.Cad452, CadParameterType.Optional, "AcDbHatch", HasDefaultValue = true)]
        public int GradientType 
        {
            get { return gradientType == int.MinValue ? 0 : gradientType; }
            set { gradientType = value; }
        }

        /// <summary>
        /// Gets or sets hatch angle.
        /// It holds group code 52
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad052, CadParameterType.MustHave, "AcDbHatch")]
        public double HatchAngle
        {
            get { return double.IsNaN(hatchAngle) ? 0.00 : hatchAngle; }
            set { hatchAngle = value; }
        }

        /// <summary>
        /// Gets or sets hatch pattern double flag.
        /// It holds group code 77
        /// </summary>
        [CadShort(CadEntityAttribute.Cad077, CadParameterType.MustHave, "AcDbHatch")]
        public short HatchPatternDoubleFlag
        {
            get { return hatchPatternDoubleFlag == short.MinValue ? (short)0 : hatchPatternDoubleFlag; }
            set { hatchPatternDoubleFlag = value; }
        }

        /// <summary>
        /// Gets or sets hatch pattern type.
        /// It holds group code 76
        /// </summary>
        [CadShort(CadEntityAttribute.Cad076, CadParameterType.MustHave, "AcDbHatch")]
        public short HatchPatternType
        {
            get
            {
                return hatchPatternType;
            }

            set
            {
                hatchPatternType = value;
            }
        }

        /// <summary>
        /// Gets or sets hatch scale or spacing.
        /// It holds group code 41
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.MustHave, "AcDbHatch")]
        public double HatchScaleOrSpacing
        {
            get { return double.IsNaN(hatchScaleOrSpacing) ? 0.00 : hatchScaleOrSpacing; }
            set { hatchScaleOrSpacing = value; }
        }

        /// <summary>
        /// Gets or sets hatch style.
        /// It holds group code 75
        /// </summary>
        [CadShort(CadEntityAttribute.Cad075, CadParameterType.MustHave, "AcDbHatch")]
        public short HatchStyle
        {
            get
            {
                return hatchStyle;
            }

            set
            {
                hatchStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets ignored boundaries.
        /// It holds group code 99
        /// </summary>
        [CadInt(CadEntityAttribute.Cad099, CadParameterType.MustHave, "AcDbHatch")]
        public int IgnoredBoundaries
        {
            get
            {
                return ignoredBoundaries;
            }

            set
            {
                ignoredBoundaries = value;
            }
        }

        /// <summary>
        /// Gets or sets number of boundaries.
        /// It holds group code 91
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.MustHave, "AcDbHatch")]
        public int NumberOfBoundaries
        {
            get
            {
                return numberOfBoundaries;
            }

            set
            {
                numberOfBoundaries = value;
            }
        }

        /// <summary>
        /// Gets or sets number of pattern definitions.
        /// It holds group code 78
        /// </summary>
        [CadShort(CadEntityAttribute.Cad078, CadParameterType.MustHave, "AcDbHatch")]
        public short NumberOfPatternDefinitions
        {
            get
            {
                return numberOfPatternDefinitions;
            }

            set
            {
                numberOfPatternDefinitions = value;
                if (value > PatternDefinitions.Count) PatternDefinitions.Capacity = value;
            }
        }

        /// <summary>
        /// It holds group code 98
        /// </summary>
        [CadInt(CadEntityAttribute.Cad098, CadParameterType.MustHave, "AcDbHatch")]
        public int NumberOfSeedPoints
        {
            get
            {
                return numberOfSeedPoints;
            }

            set
            {
                numberOfSeedPoints = value;
            }
        }

        /// <summary>
        /// Gets or sets offset vector.
        /// It holds group code 11
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad011, CadParameterType.MustHave, "AcDbHatch")]
        public double OffsetVector
        {
            get
            {
                return offsetVector;
            }

            set
            {
                offsetVector = value;
            }
        }

        /// <summary>
        /// Gets or sets pattern fill color.
        /// It holds group code 63
        /// </summary>
        [CadShort(CadEntityAttribute.Cad063, CadParameterType.MustHave, "AcDbHatch")]
        public short PatternFillColor
        {
            get
            {
                return patternFillColor;
            }

            set
            {
                patternFillColor = value;
            }
        }

        /// <summary>
        /// Gets or sets pattern name.
        /// It holds group code 2
        /// </summary>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbHatch")]
        public string PatternName
        {
            get
            {
                return patternName;
            }

            set
            {
                patternName = value;
            }
        }

        /// <summary>
        /// Gets or sets pixel size.
        /// It holds group code 47
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad047, CadParameterType.MustHave, "AcDbHatch")]
        public double PixelSize
        {
            get
            {
                return pixelSize;
            }

            set
            {
                pixelSize = value;
            }
        }

        public List<Cad2DPoint> SeedPoints
        {
            get
            {
                if (seedPoints == null) seedPoints = new List<Cad2DPoint>();
                return seedPoints;
            }

            set
            {
                seedPoints = value;
            }
        }

        public List<Cad2DPoint> FitPoints
        {
            get
            {
                if (fitPoints == null) fitPoints = new List<Cad2DPoint>();
                return fitPoints;
            }

            set
            {
                fitPoints = value;
            }
        }

        public Cad2DPoint StartTangent
        {
            get
            {
                return startTangent;
            }

            set
            {
                startTangent = value;
            }
        }

        public Cad2DPoint EndTangent
        {
            get
            {
                return endTangent;
            }

            set
            {
                endTangent = value;
            }
        }

        /// <summary>
        /// Gets or sets solid fill flag.
        /// It holds group code 70
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbHatch")]
        public short SolidFillFlag
        {
            get
            {
                return solidFillFlag;
            }

            set
            {
                solidFillFlag = value;
            }
        }

        /// <summary>
        /// Gets or sets solid or gradient.
        /// It holds group code 450
        /// </summary>
        [CadInt(CadEntityAttribute.Cad450, CadParameterType.Optional, "AcDbHatch", HasDefaultValue = true)]
        public int SolidOrGradient
        {
            get { return solidOrGradient == int.MinValue ? 0 : solidOrGradient; }
            set { solidOrGradient = value; }
        }

        public List<CadHatchPatternData> PatternDefinitions
        {
            get
            {
                if (patternDefinitions == null) patternDefinitions = new List<CadHatchPatternData>();
                return patternDefinitions;
            }

            set
            {
                patternDefinitions = value;
            }
        }

        internal override global::ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType GetObjectType()
        {
            return global::ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.HATCH;
        }

        internal override void Accept(ICadEntityVisitor lit)
        {
            lit.Visit(this);
        }
    }
}
