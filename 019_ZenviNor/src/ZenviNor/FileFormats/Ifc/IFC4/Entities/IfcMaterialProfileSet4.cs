using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialProfileSet4 : IfcMaterialDefinition4
{
    /// <summary>
    /// Name of the material profile set 
    /// </summary>
    [EntityAttribute]
    public IfcLabel4 Name { get => _name; set => _name = value; }
    private IfcLabel4 _name = default;
    /// <summary>
    /// Description of the material profile set. 
    /// </summary>
    [EntityAttribute]
    public IfcText4 Description { get => _description; set => _description = value; }
    private IfcText4 _description = default;
    /// <summary>
    /// List of individual material profiles to form the material profile set 
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcMaterialProfile4))]
    public IfcCollection<IfcMaterialProfile4> MaterialProfiles { get => _materialProfiles; set => _materialProfiles = value; }
    private IfcCollection<IfcMaterialProfile4> _materialProfiles = new IfcCollection<IfcMaterialProfile4>();
    /// <summary>
    /// Optional definition of the composite profile that is composed out of the profiles of all material profiles included in the set. 
    /// </summary>
    [EntityAttribute]
    public IfcCompositeProfileDef4 CompositeProfile { get => _compositeProfile; set => _compositeProfile = value; }
    private IfcCompositeProfileDef4 _compositeProfile = default;
}
