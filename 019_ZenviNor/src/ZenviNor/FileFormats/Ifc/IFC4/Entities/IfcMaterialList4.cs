using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialList4 : IfcEntityBase
{
    /// <summary>
    /// Complete list of materials assigned to the building element. 
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcMaterial4))]
    public IfcCollection<IfcMaterial4> Materials { get => _materials; set => _materials = value; }
    private IfcCollection<IfcMaterial4> _materials = new IfcCollection<IfcMaterial4>();
}
