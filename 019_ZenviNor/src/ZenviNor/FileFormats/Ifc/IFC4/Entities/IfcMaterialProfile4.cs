using System;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialProfile4 : IfcMaterialDefinition4
{
    /// <summary>
    /// Name of the material profile 
    /// </summary>
    [EntityAttribute]
    public IfcLabel4 Name { get => _name; set => _name = value; }
    private IfcLabel4 _name = default;
    /// <summary>
    /// Description of the material profile within the material profile set 
    /// </summary>
    [EntityAttribute]
    public IfcText4 Description { get => _description; set => _description = value; }
    private IfcText4 _description = default;
    /// <summary>
    /// Material definition describing the material for the profile 
    /// </summary>
    [EntityAttribute]
    public IfcMaterial4 Material { get => _material; set => _material = value; }
    private IfcMaterial4 _material = default;
    /// <summary>
    /// Profile definition to define the geometric shape and the depth and reference line of the material profile 
    /// </summary>
    [EntityAttribute]
    public IfcProfileDef4 Profile { get => _profile; set => _profile = value; }
    private IfcProfileDef4 _profile = default;
    /// <summary>
    /// For materials with a priority ranking (e.g. fire protection, where some cladding gets applied after others), reflects the priority. 
    /// </summary>
    [EntityAttribute]
    public IfcInteger4 Priority { get => _priority; set => _priority = value; }
    private IfcInteger4 _priority = default;
    /// <summary>
    /// Category to further differentiate the material definition (e.g. 'Gypsum Board') 
    /// </summary>
    [EntityAttribute]
    public IfcLabel4 Category { get => _category; set => _category = value; }
    private IfcLabel4 _category = default;
    private bool WR41(IfcMaterialProfileSet4 set)
    {
        return set.MaterialProfiles.Equals(this);
    }
}
