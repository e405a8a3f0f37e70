using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialProfileSetUsageTapering4 : IfcMaterialProfileSetUsage4
{
    /// <summary>
    /// Optional Material Profile Set to replace or override the one defined in the supertype at the ending of the element. One application of this attribute is to handle the case of haunched beams and tapered columns. 
    /// </summary>
    [EntityAttribute]
    public IfcMaterialProfileSet4 ForProfileEndSet { get => _forProfileEndSet; set => _forProfileEndSet = value; }
    private IfcMaterialProfileSet4 _forProfileEndSet = default;
    /// <summary>
    /// Cardinal point to the ending of the element. 
    /// [<see cref="IfcCardinalPointReference4"/>]
    /// </summary>
    [EntityAttribute]
    public IfcCardinalPointReference4 CardinalEndPoint { get => _cardinalEndPoint; set => _cardinalEndPoint = value; }
    private IfcCardinalPointReference4 _cardinalEndPoint = default;
}
