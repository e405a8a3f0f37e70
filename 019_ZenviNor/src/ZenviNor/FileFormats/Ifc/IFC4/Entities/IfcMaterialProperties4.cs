using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialProperties4 : IfcExtendedProperties4
{
    /// <summary>
    /// Reference to the material to which these material properties apply. The material must be included within the list of materials given for the element. 
    /// </summary>
    [EntityAttribute]
    public IfcMaterialDefinition4 Material { get => _material; set => _material = value; }
    private IfcMaterialDefinition4 _material = default;
}
