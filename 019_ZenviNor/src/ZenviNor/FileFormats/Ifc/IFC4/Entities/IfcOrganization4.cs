using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOrganization4 : IfcEntityBase
{
    private IfcIdentifier4 identification;

    private IfcLabel4 name;

    private IfcText4 description;

    private IfcCollection<IfcActorRole4> roles;

    private IfcCollection<IfcAddress4> addresses;

    [EntityAttribute]
    public IfcIdentifier4 Identification
    {
        get
        {
            return identification;
        }
        set
        {
            identification = value;
        }
    }

    [EntityAttribute]
    public IfcLabel4 Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    [EntityAttribute]
    public IfcText4 Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcActorRole4))]
    public IfcCollection<IfcActorRole4> Roles
    {
        get
        {
            return roles;
        }
        set
        {
            roles = value;
        }
    }

    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcAddress4))]
    public IfcCollection<IfcAddress4> Addresses
    {
        get
        {
            return addresses;
        }
        set
        {
            addresses = value;
        }
    }

    private bool IsRelatedIn(IfcOrganizationRelationship4 relationship)
    {
        return relationship.RelatedOrganizations != null && relationship.RelatedOrganizations.Contains(this);
    }

    private bool IsRelatingIn(IfcOrganizationRelationship4 relationship)
    {
        return relationship.RelatingOrganization != null && relationship.RelatingOrganization.Equals(this);
    }

    private bool IsOrganizationOf(IfcPersonAndOrganization4 personAndOrganization)
    {
        return personAndOrganization.TheOrganization != null && personAndOrganization.TheOrganization.Equals(this);
    }
}
