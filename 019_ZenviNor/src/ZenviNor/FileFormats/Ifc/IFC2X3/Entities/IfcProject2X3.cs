using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// The IfcProject defines the root body of IFC instances that form a project, i. e. a project breakdown. It is
    /// used for management of IFC data on the project level and assigns meaning and global reference frames for the
    /// geometric data of the instances involved. In addition, project default settings are provided.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// The IfcProject defines project wide settings: the representation contexts for determining project wide
    /// geometric settings and the units for interpretation of measures.
    /// </para>
    /// </remarks>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcProject2X3 : IfcObject2X3, IIfcUnitEntity, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
    {
        private IfcLabel2X3 longName;
        private IfcLabel2X3 phase;
        private IfcCollection<IfcRepresentationContext2X3> representationContexts;
        private IfcUnitAssignment2X3 unitsInContext;

        /// <summary>
        /// Gets the unit type derived from the prefix of the first SI length unit assigned to the project.
        /// </summary>
        public ZenviNor.ImageOptions.UnitType UnitTypeUnified
        {
            get
            {
                foreach (var unit in UnitsInContext.Units)
                {
                    var u = unit.Value as IfcSIUnit2X3;
                    if (u == null)
                        continue;

                    System.Nullable<IfcUnitEnum2X3> ut;
                    ut = u.UnitType;
                    if (ut != IfcUnitEnum2X3.LENGTHUNIT)
                        continue;

                    System.Nullable<IfcSIPrefix2X3> p;
                    p = u.Prefix;
                    if (p == null)
                        return ZenviNor.ImageOptions.UnitType.Meter;

                    switch (p)
                    {
                        case IfcSIPrefix2X3.KILO: return ZenviNor.ImageOptions.UnitType.Kilometer;
                        case IfcSIPrefix2X3.HECTO: return ZenviNor.ImageOptions.UnitType.Hectometer;
                        case IfcSIPrefix2X3.DECA: return ZenviNor.ImageOptions.UnitType.Decameter;
                        case IfcSIPrefix2X3.DECI: return ZenviNor.ImageOptions.UnitType.Decimeter;
                        case IfcSIPrefix2X3.CENTI: return ZenviNor.ImageOptions.UnitType.Centimenter;
                        case IfcSIPrefix2X3.MILLI: return ZenviNor.ImageOptions.UnitType.Millimeter;
                        case IfcSIPrefix2X3.MICRO: return ZenviNor.ImageOptions.UnitType.Micrometer;
                        case IfcSIPrefix2X3.NANO: return ZenviNor.ImageOptions.UnitType.Nanometer;
                        case IfcSIPrefix2X3.EXA:
                        case IfcSIPrefix2X3.PETA:
                        case IfcSIPrefix2X3.TERA:
                        case IfcSIPrefix2X3.GIGA:
                        case IfcSIPrefix2X3.MEGA:
                        case IfcSIPrefix2X3.PICO:
                        case IfcSIPrefix2X3.FEMTO:
                        case IfcSIPrefix2X3.ATTO:
                            return ZenviNor.ImageOptions.UnitType.Unitless;
                    }
                }

                return ZenviNor.ImageOptions.UnitType.Unitless;
            }
        }

        /// <summary>
        /// A description of the project, expressed as a longer text string.
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 LongName
        {
            get
            {
                return this.longName;
            }
            set
            {
                this.longName = value;
            }
        }

        /// <summary>
        /// The current phase of the project.
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Phase
        {
            get
            {
                return this.phase;
            }
            set
            {
                this.phase = value;
            }
        }

        /// <summary>
        /// The representation contexts of the project.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcRepresentationContext2X3))]
        public IfcCollection<IfcRepresentationContext2X3> RepresentationContexts
        {
            get
            {
                return this.representationContexts;
            }
            set
            {
                this.representationContexts = value;
            }
        }

        /// <summary>
        /// Reference to the IfcUnitAssignment within which the units for this project are being defined.
        /// </summary>
        [EntityAttribute]
        public IfcUnitAssignment2X3 UnitsInContext
        {
            get
            {
                return this.unitsInContext;
            }
            set
            {
                this.unitsInContext = value;
            }
        }
    }
}
