namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcRoot : IfcEntityBase, IRootEntity
{
    private IfcGloballyUniqueId globalId;
    private IfcOwnerHistory ownerHistory;
    private IfcLabel name;
    private IfcText description;

    /// <summary>
    /// <p>Assignment of a globally unique identifier within the entire software world (since this identifier has the type <a href="http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcguid.htm">IfcGloballyUniqueId</a>).</p>
    /// </summary>
    [SchemaAttr]
    public IfcGloballyUniqueId GlobalId
    {
        get { return globalId; }
        set { globalId = value; }
    }

    /// <summary>
    /// <p>Assignment of an optional owner history (of type IfcOwnerHistory), that keeps track of the owning user, application and the changes that were placed to this object.</p>
    /// </summary>
    [SchemaAttr]
    public IfcOwnerHistory OwnerHistory
    {
        get { return ownerHistory; }
        set { ownerHistory = value; }
    }

    /// <summary>
    /// <p>Optional assignment of the user defined name (maximum of 255 characters long string), that may be used to allow for an alias, a commonly used name term or a common label for the object.</p>
    /// </summary>
    [SchemaAttr]
    public IfcLabel Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// <p>Optional assignment of the textual description (string with up to 255 characters long), that may be used to provide additional explanation (or description) of the entity instance.</p>
    /// </summary>
    [SchemaAttr]
    public IfcText Description
    {
        get { return description; }
        set { description = value; }
    }
}
