using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialLayerWithOffsets4 : IfcMaterialLayer4
{
    /// <summary>
    /// Specifies the offset direction of the layer. 
    /// Default is: ExtendingNormal 
    /// </summary>
    [EntityAttribute]
    public IfcLayerSetDirectionEnum4? OffsetDirection { get => _offsetDirection; set => _offsetDirection = value; }
    private IfcLayerSetDirectionEnum4? _offsetDirection = default;
    /// <summary>
    /// Specifies the list of offset distances that shift the layer profile to its final position and orientation. The sum of all OffsetValues equals that of the LayerThickness attribute of this entity. 
    /// This list of length and angle values is interpreted depending on the LayerSetDirection/OffsetDirection.:
    ///  1.  PLANAR: A positive value defines the shift distance towards the ExtendingNormal at the defined reference location. 
    ///  2.  AXIS2: A positive value defines the shift distance towards the reference axis at the defined reference location. 
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcLengthMeasure4))]
    public IfcCollection<IfcLengthMeasure4> OffsetValues { get => _offsetValues; set => _offsetValues = value; }
    private IfcCollection<IfcLengthMeasure4> _offsetValues = new IfcCollection<IfcLengthMeasure4>();
}
