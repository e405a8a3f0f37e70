namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using System.Linq;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// The project defines project-wide contextual information such as default unit systems and representation contexts.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProject4X3 : IfcContext4X3, IIfcUnitEntity, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// Length unit type taken from the SI length unit of the project's unit assignment.
        /// </summary>
        public ZenviNor.ImageOptions.UnitType UnitTypeUnified
        {
            get
            {
                foreach (ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnit4X3 unit in this.UnitsInContext.Units)
                {
                    IfcSIUnit4X3 siUnit = unit.Value as IfcSIUnit4X3;
                    if (siUnit == null)
                    {
                        continue;
                    }

                    System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnitEnum4X3> unitType = siUnit.UnitType;
                    if (unitType != ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnitEnum4X3.LENGTHUNIT)
                    {
                        continue;
                    }

                    System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3> prefix = siUnit.Prefix;
                    if (!prefix.HasValue)
                    {
                        return ZenviNor.ImageOptions.UnitType.Meter;
                    }

                    switch (prefix.Value)
                    {
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.KILO:
                            return ZenviNor.ImageOptions.UnitType.Kilometer;
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.HECTO:
                            return ZenviNor.ImageOptions.UnitType.Hectometer;
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.DECA:
                            return ZenviNor.ImageOptions.UnitType.Decameter;
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.DECI:
                            return ZenviNor.ImageOptions.UnitType.Decimeter;
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.CENTI:
                            return ZenviNor.ImageOptions.UnitType.Centimenter;
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.MILLI:
                            return ZenviNor.ImageOptions.UnitType.Millimeter;
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.MICRO:
                            return ZenviNor.ImageOptions.UnitType.Micrometer;
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.NANO:
                            return ZenviNor.ImageOptions.UnitType.Nanometer;
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.ATTO:
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.EXA:
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.FEMTO:
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.GIGA:
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.MEGA:
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.PETA:
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.PICO:
                        case ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSIPrefix4X3.TERA:
                            return ZenviNor.ImageOptions.UnitType.Unitless;
                        default:
                            continue;
                    }
                }

                return ZenviNor.ImageOptions.UnitType.Unitless;
            }
        }
    }
}
