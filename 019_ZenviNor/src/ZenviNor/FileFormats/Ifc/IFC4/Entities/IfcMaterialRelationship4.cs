using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialRelationship4 : IfcResourceLevelRelationship4
{
    /// <summary>
    /// The element of an information base that holds the particular construction or the specification information. 
    /// </summary>
    [EntityAttribute]
    public IfcMaterial4 RelatingMaterial { get => _relatingMaterial; set => _relatingMaterial = value; }
    private IfcMaterial4 _relatingMaterial = default;
    /// <summary>
    /// The elements of the information base that uses or is related to the resource information. 
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcMaterial4))]
    public IfcCollection<IfcMaterial4> RelatedMaterials { get => _relatedMaterials; set => _relatedMaterials = value; }
    private IfcCollection<IfcMaterial4> _relatedMaterials = new IfcCollection<IfcMaterial4>();
    /// <summary>
    /// Textual description in prose of the kind and arrangement of the constituent materials that were combined to form the composite material. 
    /// </summary>
    [EntityAttribute]
    public IfcLabel4 Expression { get => _expression; set => _expression = value; }
    private IfcLabel4 _expression = default;
}
