using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// * A measure of how fast velocity is changing.
    /// *
    /// * Specifies an increment of velocity with respect to time.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcAccelerationMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// * This is a count of the number of specified subparticles.
    /// *
    /// * The term amount of substance is used as short form for amount of substance of a sample of substance B as quantity, nB,
    /// * and called amount of B in ISO 80000-9, see quantity definition.
    /// * (Note that in this context the term substance constitutes the subclass of matter that is composed of only one entity,
    /// *  i.e. an aggregation of subparticles must always constitute one substance (e.g. molecule)). This is an enumerated set
    /// * with the following ISO elements:
    /// *
    /// * MOLE HTTP://SI-UNITS.ORG/SI/MOLE/
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcAmountOfSubstanceMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of how fast angle is changing.
    /// 
    /// Specifies an increment of angle with respect to time.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcAngularVelocityMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A numeric measure of a two-dimensional spatial extent.
    /// 
    /// Specifies a two-dimensional spatial extent.
    /// 
    /// 
    /// How measured?
    /// This measure is usually the product of two length measures.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcAreaMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// The truth value true or false.
    /// 
    /// The IFC implementation of boolean.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcBoolean2X3 : IIfcType
    {
        bool innerValue;
        public bool Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// Box alignment defines the location of the local box coordinate system with respect to the value of the Insert Point of the
    /// Advanced Picture. Allowed alignments are:
    ///         * Top left
    ///         * Top center
    ///         * Top right
    ///         * Center left
    ///         * Center center
    ///         * Center right
    ///         * Bottom left
    ///         * Bottom center
    ///         * Bottom right
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcBoxAlignment2X3 : IIfcType
    {
        IfcLabel2X3 innerValue;
        public IfcLabel2X3 Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A value representing a single number with both real and imaginary parts.
    /// 
    /// real numbers, including real and complex.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcComplexNumber2X3 : IIfcType
    {
        IfcCollection<double> innerValue;
        [TypeReference(TargetType = typeof(double))]
        public IfcCollection<double> Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// This is a plane angle measured in degrees, minutes, seconds and optionally millionth of seconds. A compound value of plane
    /// angle measure is useful for accurate measuring of small angles.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCompoundPlaneAngleMeasure2X3 : IIfcType
    {
        IfcCollection<long> innerValue;
        [TypeReference(TargetType = typeof(long))]
        public IfcCollection<long> Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A value that serves as a measure in combination with a semantic context.   The value type for a context dependent measure is
    /// REAL and the actual measurement type and semantic qualifier for the measure are specified by the semantics given in the
    /// context.   Context dependent measures are typically used to frame a more semantically specific measure against a general
    /// definition. The context might provide a name, or position within a defined range of values.   
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcContextDependentMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A count of discrete, enumerated items.
    /// 
    /// Specifies an count of discrete, enumerated items.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCountMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A numeric measure of a bend or other curvature in one or more dimensions.
    /// 
    /// Specifies a measure of bend or other curvature in one or more dimensions.
    /// 
    /// 
    /// How measured?
    /// This measure is usually the reciprocal of a length measure for a specific radius of curvature.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurvatureMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// 
    ///  A day within any schedule month. A positive value indicates a day from the beginning of the month, a negative value from the
    /// end of the month. The day 0 is not allowed.
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDayInMonthNumber2X3 : IIfcType
    {
        long innerValue;
        public long Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// * The hour for which daylight saving time is required.
    /// * hours of a day (0,...,23).
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDaylightSavingHour2X3 : IIfcType
    {
        long innerValue;
        public long Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// * A qualitative measure of some property or characteristics.
    /// *
    /// * Specifies a qualitative measure of some property or characteristic, i.e. its (e.g. color) value is not quantified.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDescriptiveMeasure2X3 : IIfcType
    {
        string innerValue;
        public string Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// The IfcDimensionCount indicates the number of dimensions, e.g. is used for specifying the number of dimensions for the indexed
    /// tessellation (i.e. triangulation) of a specific geometric surface (2D surface or 3D solid).
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDimensionCount2X3 : IIfcType
    {
        long innerValue;
        public long Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of radiation dose, equal to the product of absorbed dose and a radiation-weighting factor.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDoseEquivalentMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A value of viscosity where there is no relationship between shear stress and shear rate.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDynamicViscosityMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of capacitance, the ratio of electric charge on a body to the potential difference between that body and a second
    /// body with which it is in electric interaction. This is equivalent to charge-to-voltage ratio. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcElectricCapacitanceMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of electric charge, a fundamental physical quantity characterizing the electromagnetic properties of matter and
    /// electromagnetic fields. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcElectricChargeMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of conductance, the reciprocal of electrical resistance. The SI unit of electrical conductance is the siemens.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcElectricConductanceMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of electric current, a fundamental physical quantity that refers to the rate at which charge flows, i.e. the rate of
    /// flow of electric charge through a circuit. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcElectricCurrentMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of electrical resistance, a property of a conductive body expressed as the ratio of electric potential difference
    /// to the electric current that flows through the body. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcElectricResistanceMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of electric potential, the amount of work needed per unit charge to move a positive charge between two points in an
    /// electric field, expressed in SI units of joules or energy per coulomb of charge, J/C, or volts, V. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcElectricVoltageMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A numeric measure of the amount of energy the system sound is travelling through.
    /// 
    /// Specifies a numeric measure of the amount of energy the system sound is travelling through. 
    /// 
    /// 
    /// How measured?
    /// This measure is usually the product of force and distance.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcEnergyMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// The style of lettering in a font (e.g., italic or oblique).
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcFontStyle2X3 : IIfcType
    {
        string innerValue;
        public string Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A variation of the sequence of glyphs in a font.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcFontVariant2X3 : IIfcType
    {
        string innerValue;
        public string Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// The stroke thickness of a font.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcFontWeight2X3 : IIfcType
    {
        string innerValue;
        public string Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A numeric measure of an influence that tends to produce motion the amount of a physical agent that changes or tends to change
    /// the momentum of an object.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcForceMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of the frequency of an event.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcFrequencyMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// The IfcGloballyUniqueId identifies a particular IfcRoot object uniquely throughout all space and time. 
    /// When instances of the IfcRoot class are created, that instance receives, as one of its attribute values, a GlobalId value.
    /// 
    /// The value for the GlobalId attribute is an assigned, encoded 22 character value of an IFC GUID, which is a compressed GUID
    /// based on the 128-bit UUID standard.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcGloballyUniqueId2X3 : IIfcType
    {
        string innerValue;
        public string Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A numeric measure of a heat flux rate for unit area.
    /// 
    /// Specifies a numeric measure of a heat flux rate for unit area.
    /// 
    /// 
    /// How measured?
    /// This measure is usually a watt per square meter.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcHeatFluxDensityMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A positive real number that represents the quantity of heat produced by combustion of a unit mass or volume of fuel.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcHeatingValueMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// An hour within a day (0,...,23).
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcHourInDay2X3 : IIfcType
    {
        long innerValue;
        public long Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A string value that is the computer-interpretable name of an object. It is the same as IfcLabel except that leading and
    /// trailing spaces are not significant.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcIdentifier2X3 : IIfcType
    {
        string innerValue;
        public string Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A numeric measure of the intensity of photoelectric light falling on a unit area.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcIlluminanceMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of inductance, a physical property wherein an inductor builds a magnetic field that resists changes in the current
    /// passing through it. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcInductanceMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// An integer.
    /// 
    /// Nonnegative integers are used to define counts of things.
    /// Positive integers are used as identifier values.
    /// Integers are also used as enumerations.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcInteger2X3 : IIfcType
    {
        long innerValue;
        public long Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A count of discrete, enumerated items quantified with respect to time.
    /// 
    /// IfcIntegerCountRateMeasure is a count of discrete, enumerated items quantified with respect to time.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcIntegerCountRateMeasure2X3 : IIfcType
    {
        long innerValue;
        public long Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of concentration of ion in a solution. It is a way of representing the amount of a specific ion in a solution.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcIonConcentrationMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// 
    /// In the International System of Units (SI), moisture capacity is derived from moisture content by a derivation formula.
    /// Therefore moisture capacity can be regarded as a physical quantity.
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcIsothermalMoistureCapacityMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A measure of fluid viscosity equal to the ratio of dynamic viscosity to fluid density. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcKinematicViscosityMeasure2X3 : IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A sequence of characters.
    /// 
    /// Labels may be empty strings.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcLabel2X3 : IIfcType
    {
        string innerValue;
        public string Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }

    /// <summary>
    /// A numeric measure of a length.
    /// 
    /// Specifies a numeric measure of a length.
    /// 
    /// 
    /// How measured?
    /// This measure is usually a meter.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcLengthMeasure2X3 : IScalarValue2, IIfcType
    {
        double innerValue;
        public double Value
        {
            get
            {
                return innerValue;
            }

            set
            {
                innerValue = value;
            }
        }
    }
}
