namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcRoof Class
/// </summary>
/// <remarks>
/// <para>A <strong>IfcRoof</strong> is an element that forms the upper boundaries of a building. It serves as the weather protection on the top of a building, but also as overhead protection on balconies and terraces. It may contain roof openings that take up any geometrical type of openings. Examples of such openings are roof windows. The roof may have a sill.
/// </para>
/// <para><b>NOTE</b> Shapes of roofs may have geometrical shapes similar to walls. Nevertheless, walls and roofs differ absolutely by the location within the building and might often require a different treatment by building element assistancs. Thus, roof elements should be modelled as roofs.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRoof : IfcBuildingElement
{
    private IfcRoofTypeEnum? predefinedType;

    /// <summary>
    /// Simple item of information about the predominant geometric nature of the <a href="http://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2/HTML/schema/ifcproductextension/lexical/ifcroof.htm">IfcRoof</a> as a whole, represented by <a href="http://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2/HTML/schema/ifcproductextension/lexical/ifcroof.htm">IfcRoof</a> elements that compose the object as a whole, usually being of similar shape.
    /// </summary>
    /// <remarks>
    /// <para>Note that this information constitutes a guide and that users may define their own agreed use of this information using the different property set definitions. It is also recognized that roofs may appear in complex configuration requiring multiple occurrences of elements. In this case a different predefined type such 'USERDEFINED' or 'NOTDEFINED' should be used, with more detailed information using the mechanims of property sets or an additional type or style. 
    /// </para>
    /// </remarks>
    [SchemaAttr]
    public IfcRoofTypeEnum? PredefinedType
    {
        get { return predefinedType; }
        set { predefinedType = value; }
    }
}
