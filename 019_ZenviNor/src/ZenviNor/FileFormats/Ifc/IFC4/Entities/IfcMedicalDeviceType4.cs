using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMedicalDeviceType4 : IfcFlowTerminalType4
{
    /// <summary>
    /// Identifies the predefined types of a medical device element from which the type required may be set. 
    /// </summary>
    [EntityAttribute]
    public IfcMedicalDeviceTypeEnum4? PredefinedType { get => _predefinedType; set => _predefinedType = value; }
    private IfcMedicalDeviceTypeEnum4? _predefinedType = default;
}
