using System;
using ZenviNor.Common.DataManagement;
using ZenviNor.Common.Extensions;
using ZenviNor.Common.IO;
using ZenviNor.Ifc.Common.Service;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    // Absorbed Dose Measure - a measure of the absorbed (or imparted) energy per unit mass of matter at a specific point. Unit is the gray = joule/kilogram; value is distributed via a cloud of points in space. AbsorbedDoseMeasure measures ionizing radiation dose, rather than an equivalent to human doses.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAbsorbedDoseMeasure : IIfcType
    {
        private double value;
        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Acceleration Measure - a measure of the acceleration ("rate of velocity," that is, the time derivative of velocity, which is the distance travelled per unit time); in kinematics, acceleration is the rate at which an object's velocity changes over time with SI units of meters per second squared (m/s2). Unit is normally metre/second squared, though other rational and composite units are available.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAccelerationMeasure : IIfcType
    {
        private double value;
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Amount of Substance Measure - a measure of the number of elementary entities of which a system is composed in which the system material has describable composition. Amounts refer typically to molecules but also can refer to atoms, electrons, ions, or photons.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAmountOfSubstanceMeasure : IIfcType
    {
        private double value;
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    //Angular Velocity Measure - a measure of the the rotational speed of a particle or body about an axis; SI unit is the radian per second. 
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAngularVelocityMeasure : IIfcType
    {
        private double value;
        /// <summary>
        /// The rotational speed about the axis in SI units, i.e. radian per second.
        /// </summary>
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Arc Index - array for referring arcs in lists to a CoordList
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcArcIndex : IIfcType
    {
        private IfcCollection<IfcPositiveInteger> value = new IfcCollection<IfcPositiveInteger>(3);
        [IfcAttribute(SelectType = typeof(IfcPositiveInteger))]
        public IfcCollection<IfcPositiveInteger> Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Area Density Measure - a measure of mass per unit surface area; unit, SI kilogram/meter squared (kg/m**2).
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAreaDensityMeasure : IIfcType
    {
        private double value;
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Area Measure - a measure of area; a planar extent of space. Normally measured in metre squared for building applications. Units may be derived or user defined.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAreaMeasure : IIfcType
    {
        private double value;
        /// <summary>
        /// The planar extent of space. Normally, m<SUP>2</SUP> for building applications.
        /// </summary>
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Binary - bit sequence represented as a finite length string of binary digits (0-1), with the most significant bit written most to the right.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBinary : IIfcType
    {
        private System.Int64 value = -1;
        public System.Int64 Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    //  Boolean - logical value (TRUE or FALSE).
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoolean : IIfcType
    {
        private bool value;
        public bool Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Box Alignment - cardinal point of the bounding box that should be aligned with the reference point.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoxAlignment : IIfcType
    {
        private IfcLabel value = new IfcLabel(string.Empty);
        /// <summary>
        /// A text string that conforms to the following pattern: top | middle | bottom | top-left | top-raight | top-center | middle-left | middle-right | middle-center | bottom-left | bottom-right | bottom-center
        /// </summary>
        public IfcLabel Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Cardinal Point Reference - value to refer to prepared cardinal points of the enclosing bounding box
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCardinalPointReference : IIfcType
    {
        private System.Int64 value = -1;
        public System.Int64 Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Complex Number - a two-dimensional number used extensively in mathematical calculations that has one axis that represents a real number axis and another that represents an imaginary axis.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcComplexNumber : IIfcType
    {
        private IfcCollection<double> value = new IfcCollection<double>(2, 2);
        /// <summary>
        /// An ordered pair of real numbers, composed by the real component and the imaginary component of the complex number.
        /// </summary>
        [IfcAttribute(SelectType = typeof(double))]
        public IfcCollection<double> Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Compound Plane Angle Measure - a measure of angle in a plane; an array of numbers indicating angular measure in degrees, minutes, seconds, and parts of a million seconds; first three optional with comparative rule as needed according to local usage (for example American surveyor's angle measure).
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCompoundPlaneAngleMeasure : IIfcType
    {
        /// <summary>
        /// An array of length 3 or 4, defining in this order:<LI>Degrees (range -360, +360)<LI>Minutes (range -60, +60 and optional)<LI>Seconds (range -60, +60 and optional)<LI>Millionths of Seconds (range -1 000 000, +1 000 000 and optional).
        /// If their values are in the defined ranges, they can have signs differing from that of the principal value (Degrees).
        /// Otherwise, the values of Degrees, Minutes, and Seconds must be less than 60 as per definition.
        /// </summary>
        private IfcCollection<System.Int64> value = new IfcCollection<System.Int64>(3, 4);
        /// <summary>
        /// An array of length 3 or 4, defining in this order:<LI>Degrees (range -360, +360)<LI>Minutes (range -60, +60 and optional)<LI>Seconds (range -60, +60 and optional)<LI>Millionths of Seconds (range -1 000 000, +1 000 000 and optional).
        /// If their values are in the defined ranges, they can have signs differing from that of the principal value (Degrees).
        /// Otherwise, the values of Degrees, Minutes, and Seconds must be less than 60 as per definition.
        /// </summary>
        [IfcAttribute(SelectType = typeof(System.Int64))]
        public IfcCollection<System.Int64> Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Context Dependent Measure - a measure whose value requires knowledge of the context in which it semantically occurs.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcContextDependentMeasure : IIfcType
    {
        private double value;
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Count Measure - count measures indicate a count of numbers or a real number. The count measures may, for example, be used to count elements or for defining instances of objects in a building set.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCountMeasure : IIfcType
    {
        private double value;
        /// <summary>
        /// The value of the count measure. It is an integer for counted measures and a real number for a normalized count measure.
        /// </summary>
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Curvature Measure - a measure of the sinuosity of a curve; unit radians per metre (1/m).
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurvatureMeasure : IIfcType
    {
        private double value;
        /// <summary>
        /// The curvature in [1/m]
        /// </summary>
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Date - calendar date, according to ISO 8601.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDate : IIfcType
    {
        private string value = string.Empty;
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Date Time - calendar date or an ISO 8601 date and time entity for time point representation.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDateTime : IIfcType
    {
        private string value = string.Empty;
        /// <summary>
        /// Time value, which is either the date value only, or CCYYMMDDThhmmss[Z/?hh'mm'], where CC indicates the century, YY the year, MM the month, DD the day, hh the hour, mm the minute, and ss the second. Here, T and Z are fixed characters; T separates the date value from the time value; Z indicates Coordinated Universal Time (UTC); ?hh'mm' indicates the offset of the local time zone from UTC, with - being west of the 0? meridian.
        /// </summary>
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Day In Month Number - ordinal number of a day within a month (1 up to 28, 29, 30, or 31, depending on MonthInYearNumber and whether or not the year is a leap year).
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDayInMonthNumber : IIfcType
    {
        private System.Int64 value;
        public System.Int64 Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    // Day In Week Number - number of day in the week (1 for Monday up to 7 for Sunday).
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDayInWeekNumber : IIfcType
    {
        private System.Int64 value = -1;
        public System.Int64 Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }
}
