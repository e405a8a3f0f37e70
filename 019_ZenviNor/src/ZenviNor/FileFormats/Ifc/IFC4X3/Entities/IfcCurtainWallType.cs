namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// A curtain wall is a module of prefabricated products for glazing and opaque/spandrel panels which are directly attached to the structure of a building, thus performing a separating function without bearing a load. Curtain walls are suspended typically at a single point at each floor and resist the wind forces by point beams or structural facets.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurtainWallType : IfcBuiltElementType
{
    /// <summary>
    /// Identifies the predefined types of a curtain wall element from which the type required may be set. Also provides argument for the PredefinedType attribute for IfcCurtainWallType negated.
    /// </summary>
    [zkb]
    public IfcCurtainWallTypeEnum? PredefinedType { get; set; }

}
