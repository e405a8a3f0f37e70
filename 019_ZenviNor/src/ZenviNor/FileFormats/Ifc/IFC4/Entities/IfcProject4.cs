using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.ImageOptions;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcProject</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProject4 : IfcContext4, IIfcUnitEntity, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
    {
        /// <summary>Gets the drawing unit that matches the project's SI length unit</summary>
        public ZenviNor.ImageOptions.UnitType UnitTypeUnified  
        {
            get
            {
                IfcSIUnit4 sIUnit = null;
                IfcUnitEnum4? unittype = null;

                foreach(var unit in UnitsInContext.Units)
                {
                    sIUnit = unit.Value as IfcSIUnit4;

                    if(sIUnit == null)
                        continue;

                    unittype = sIUnit.UnitType;

                    switch (unittype)
                    {
                        case IfcUnitEnum4.LENGTHUNIT:
                        {
                            IfcSIPrefix4? prefix = sIUnit.Prefix;

                            if(!prefix.HasValue)
                                return UnitType.Meter;

                            switch (prefix)
                            {
                                case IfcSIPrefix4.KILO:
                                    return UnitType.Kilometer;

                                case IfcSIPrefix4.HECTO:
                                    return UnitType.Hectometer;

                                case IfcSIPrefix4.DECA:
                                    return UnitType.Decameter;

                                case IfcSIPrefix4.DECI:
                                    return UnitType.Decimeter;

                                case IfcSIPrefix4.CENTI:
                                    return UnitType.Centimenter;

                                case IfcSIPrefix4.MILLI:
                                    return UnitType.Millimeter;

                                case IfcSIPrefix4.MICRO:
                                    return UnitType.Micrometer;

                                case IfcSIPrefix4.NANO:
                                    return UnitType.Nanometer;

                                case IfcSIPrefix4.EXA:
                                case IfcSIPrefix4.PETA:
                                case IfcSIPrefix4.TERA:
                                case IfcSIPrefix4.GIGA:
                                case IfcSIPrefix4.MEGA:
                                case IfcSIPrefix4.PICO:
                                case IfcSIPrefix4.FEMTO:
                                case IfcSIPrefix4.ATTO:
                                    return UnitType.Unitless;
                            }
                        }
                        break;
                    }
                }

                return UnitType.Unitless;
            }
        }
    }
}
