using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMeasureWithUnit4 : IfcEntityBase
{
    /// <summary>
    /// A measure value, e.g. 251.5 
    /// [<see cref="IfcValue4"/>]
    /// </summary>
    [EntityAttribute]
    public IfcValue4 ValueComponent { get => _valueComponent; set => _valueComponent = value; }
    private IfcValue4 _valueComponent = default;
    /// <summary>
    /// Unit used in the measurement, Milli meter 
    /// [<see cref="IfcUnit4"/>]
    /// </summary>
    [EntityAttribute]
    public IfcUnit4 UnitComponent { get => _unitComponent; set => _unitComponent = value; }
    private IfcUnit4 _unitComponent = default;
}
