namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// IfcCrewResource is used to model resources that are comprised of various amounts of labor and equipment as found on construction sites. Typically a crew would be made of a team of people and possibly equipment that work together and are expected to to perform in a similar manner. It is expected that the crew resource performs the task as defined by IfcTask, IfcCrewResource is merely the financial cost and resource allocation assigned to executing the task, including labor, equipment and products. Crews can also consist of nested IfcCrewResource, for example including a specialized crew and a general crew.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCrewResource : IfcConstructionResource
{
    /// <summary>
    /// This identifies the crew type. If "no value" is provided, the default value USERDEFINED is assumed.
    /// </summary>
    [zkb]
    public IfcCrewResourceTypeEnum? PredefinedType { get; set; }

}
