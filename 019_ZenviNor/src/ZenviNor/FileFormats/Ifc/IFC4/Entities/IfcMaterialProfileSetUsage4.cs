using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialProfileSetUsage4 : IfcMaterialUsageDefinition4
{
    /// <summary>
    /// Material profile set defining the individual material profiles and their relation to the element. 
    /// </summary>
    [EntityAttribute]
    public IfcMaterialProfileSet4 ForProfileSet { get => _forProfileSet; set => _forProfileSet = value; }
    private IfcMaterialProfileSet4 _forProfileSet = default;
    /// <summary>
    /// Cardinal point of the element to which the reference line attached. It defines also the cardinal point on which the local placement of an element is based on. 
    /// [<see cref="IfcCardinalPointReference4"/>]
    /// </summary>
    [EntityAttribute]
    public IfcCardinalPointReference4 CardinalPoint { get => _cardinalPoint; set => _cardinalPoint = value; }
    private IfcCardinalPointReference4 _cardinalPoint = default;
    /// <summary>
    /// The length used for the reference profile. It is limiting the installation to not have any extrusion behind the ReferenceExtent. 
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure4 ReferenceExtent { get => _referenceExtent; set => _referenceExtent = value; }
    private IfcPositiveLengthMeasure4 _referenceExtent = default;
}
