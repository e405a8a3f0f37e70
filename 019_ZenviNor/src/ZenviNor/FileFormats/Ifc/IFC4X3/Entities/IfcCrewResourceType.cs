namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// A IfcCrewResourceTypedefines a set of crew resources that are comprised of various amounts of labor and equipment as found on construction sites.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCrewResourceType : IfcConstructionResourceType
{
    /// <summary>
    /// This identifies the crew type. If "no value" is provided, the default value USERDEFINED is assumed.
    /// </summary>
    [zkb]
    public IfcCrewResourceTypeEnum? PredefinedType { get; set; }

}
