using ZenviNor.ImageOptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4X3: The IfcProject defines a project context for information being exchanged. It serves as the starting (root) point for the specification of the geometric and engineering context. For a project, its type and phase may be defined using the IfcRelDefinesByType, or IfcRelDefinesByProperties relationship.
    /// NOTE: The name and description of the project is recommended to be provided by the IfcRoot.Name and IfcRoot.Description attributes, respectively. Each project can have many sites defined, through specialization of an IfcProject with an IfcSite.
    /// 
    /// NOTE: The units are recommended to be provided as a list of IfcUnit and their context specific assignment through the UnitsInContext attribute. If defined, the unit definitions are valid within the scope of the object where they are locally defined. By default, the units are defined as SI units.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProject : IfcContext, IIfcProject
    {
        /// <summary>
        /// IFCMetrics - Returns the measurement units read from the IFC file.
        /// </summary>
        public UnitType UnitType 
        {
            // Returns the length unit of the first SI length unit in UnitsInContext whose prefix
            // appears in the switch below; a later match never overrides it.
            get
            {
                IfcSIUnit siUnit = null;
                // Units are scanned in stored order, so the file's order decides which length unit
                // wins when several are listed.
                foreach (var unit in UnitsInContext.Units)
                {
                    // Only SI units are considered; conversion-based or other unit kinds are
                    // skipped without ending the loop.
                    if (unit.Value is IfcSIUnit ifcSiUnit)
                    {
                        siUnit = ifcSiUnit;
                        var unitType = siUnit.UnitType;
                        // Non-length SI units, such as area or time, are passed over so the scan
                        // can still reach a length unit later in the list.
                        if (unitType == IfcUnitEnum.LENGTHUNIT)
                        {
                            // A prefix that matches no case leaves the switch without returning,
                            // and the scan moves on to the next unit.
                            switch (siUnit.Prefix)
                            {
                                case null:
                                    return UnitType.Meter;
                                case IfcSIPrefix.KILO:
                                    return UnitType.Kilometer;
                                case IfcSIPrefix.HECTO:
                                    return UnitType.Hectometer;
                                case IfcSIPrefix.DECA:
                                    return UnitType.Decameter;
                                case IfcSIPrefix.DECI:
                                    return UnitType.Decimeter;
                                case IfcSIPrefix.CENTI:
                                    return UnitType.Centimenter;
                                case IfcSIPrefix.MILLI:
                                    return UnitType.Millimeter;
                                case IfcSIPrefix.MICRO:
                                    return UnitType.Micrometer;
                                case IfcSIPrefix.NANO:
                                    return UnitType.Nanometer;
                                // These prefixes have no matching member in UnitType, so they are
                                // reported as Unitless, and the scan stops at this unit.
                                case IfcSIPrefix.EXA:
                                case IfcSIPrefix.PICO:
                                case IfcSIPrefix.FEMTO:
                                case IfcSIPrefix.ATTO:
                                case IfcSIPrefix.TERA:
                                case IfcSIPrefix.GIGA:
                                case IfcSIPrefix.MEGA:
                                case IfcSIPrefix.PETA:
                                    return UnitType.Unitless;
                            }
                        }
                    }
                }
                // Reached when no SI length unit with a handled prefix exists, including when the
                // unit list is empty.
                return ZenviNor.ImageOptions.UnitType.Unitless;
            }
        }
    }
}
