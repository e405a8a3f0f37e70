using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialProfileWithOffsets4 : IfcMaterialProfile4
{
    /// <summary>
    /// List of offset distances that shift the profile to its final position and orientation. The sum of all OffsetValues equals that of the YDim attribute of the IfcDoorStyle or IfcWindowStyle entity. 
    /// This list of length values is interpreted depending on the assignment of the material profile. For any layer relation it is interpreted as distance parallel to the layer thickness direction. For any profile relation it is interpreted according to the position of the reference curve. Positive values then shift the profile away from the reference curve in the direction to the outside or right (depending on the shape of the reference curve.) 
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcLengthMeasure4))]
    public IfcCollection<IfcLengthMeasure4> OffsetValues { get => _offsetValues; set => _offsetValues = value; }
    private IfcCollection<IfcLengthMeasure4> _offsetValues = new IfcCollection<IfcLengthMeasure4>(2);
}
