using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOrganizationRelationship4 : IfcResourceLevelRelationship4
{
    private IfcOrganization4 relatingOrganization;

    private IfcCollection<IfcOrganization4> relatedOrganizations;

    [EntityAttribute]
    public IfcOrganization4 RelatingOrganization
    {
        get
        {
            return relatingOrganization;
        }
        set
        {
            relatingOrganization = value;
        }
    }

    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcOrganization4))]
    public IfcCollection<IfcOrganization4> RelatedOrganizations
    {
        get
        {
            return relatedOrganizations;
        }
        set
        {
            relatedOrganizations = value;
        }
    }
}
