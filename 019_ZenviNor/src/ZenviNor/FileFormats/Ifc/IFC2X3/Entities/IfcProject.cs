using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ImageUnitType = ZenviNor.ImageOptions.UnitType;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProject : IfcObject, tmg, two, qzw, dqg, IIfcEntity, IDrawingEntity
    {
        private IfcLabel LongName_;
        private IfcLabel Phase_;
        private IfcCollection<IfcRepresentationContext> RepresentationContexts_;
        private IfcUnitAssignment UnitsInContext_;

        public ImageUnitType UnitType
        {
            get
            {
                foreach (var unit in this.UnitsInContext.Units)
                {
                    var siUnit = unit.Value as IfcSIUnit;
                    if (siUnit == null)
                    {
                        continue;
                    }
                    if (siUnit.UnitType != IfcUnitEnum.LENGTHUNIT)
                    {
                        continue;
                    }
                    if (siUnit.Prefix == null)
                    {
                        return ImageUnitType.Meter;
                    }
                    switch (siUnit.Prefix.Value)
                    {
                        case IfcSIPrefix.KILO:
                            return ImageUnitType.Kilometer;
                        case IfcSIPrefix.HECTO:
                            return ImageUnitType.Hectometer;
                        case IfcSIPrefix.DECA:
                            return ImageUnitType.Decameter;
                        case IfcSIPrefix.DECI:
                            return ImageUnitType.Decimeter;
                        case IfcSIPrefix.CENTI:
                            return ImageUnitType.Centimenter;
                        case IfcSIPrefix.MILLI:
                            return ImageUnitType.Millimeter;
                        case IfcSIPrefix.MICRO:
                            return ImageUnitType.Micrometer;
                        case IfcSIPrefix.NANO:
                            return ImageUnitType.Nanometer;
                        case IfcSIPrefix.EXA:
                        case IfcSIPrefix.PETA:
                        case IfcSIPrefix.TERA:
                        case IfcSIPrefix.GIGA:
                        case IfcSIPrefix.MEGA:
                        case IfcSIPrefix.PICO:
                        case IfcSIPrefix.FEMTO:
                        case IfcSIPrefix.ATTO:
                            return ImageUnitType.Unitless;
                        default:
                            continue;
                    }
                }
                return ImageUnitType.Unitless;
            }
        }

        [zkb]
        public IfcLabel LongName
        {
            get
            {
                return this.LongName_;
            }
            set
            {
                this.LongName_ = value;
            }
        }

        [zkb]
        public IfcLabel Phase
        {
            get
            {
                return this.Phase_;
            }
            set
            {
                this.Phase_ = value;
            }
        }

        [zkb]
        [yzj(fsyq = typeof(IfcRepresentationContext))]
        public IfcCollection<IfcRepresentationContext> RepresentationContexts
        {
            get
            {
                return this.RepresentationContexts_;
            }
            set
            {
                this.RepresentationContexts_ = value;
            }
        }

        [zkb]
        public IfcUnitAssignment UnitsInContext
        {
            get
            {
                return this.UnitsInContext_;
            }
            set
            {
                this.UnitsInContext_ = value;
            }
        }
    }
}
