using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMechanicalFastenerType4 : IfcElementComponentType4
{
    /// <summary>
    /// Predefined generic type for a mechanical fastener that is specified in an enumeration. 
    /// </summary>
    [EntityAttribute]
    public IfcMechanicalFastenerTypeEnum4? PredefinedType { get => _predefinedType; set => _predefinedType = value; }
    private IfcMechanicalFastenerTypeEnum4? _predefinedType = default;
    /// <summary>
    /// Optional nominal diameter of the mechanical fastener 
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure4 NominalDiameter { get => _nominalDiameter; set => _nominalDiameter = value; }
    private IfcPositiveLengthMeasure4 _nominalDiameter = default;
    /// <summary>
    /// Optional nominal length of the mechanical fastener 
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure4 NominalLength { get => _nominalLength; set => _nominalLength = value; }
    private IfcPositiveLengthMeasure4 _nominalLength = default;
}
