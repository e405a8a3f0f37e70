using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOwnerHistory4 : IfcEntityBase
{
    private IfcPersonAndOrganization4 owningUser;

    private IfcApplication4 owningApplication;

    private IfcStateEnum4? state;

    private IfcChangeActionEnum4? changeAction;

    private IfcTimeStamp4 lastModifiedDate;

    private IfcPersonAndOrganization4 lastModifyingUser;

    private IfcApplication4 lastModifyingApplication;

    private IfcTimeStamp4 creationDate;

    [EntityAttribute]
    public IfcPersonAndOrganization4 OwningUser
    {
        get
        {
            return owningUser;
        }
        set
        {
            owningUser = value;
        }
    }

    [EntityAttribute]
    public IfcApplication4 OwningApplication
    {
        get
        {
            return owningApplication;
        }
        set
        {
            owningApplication = value;
        }
    }

    [EntityAttribute]
    public IfcStateEnum4? State
    {
        get
        {
            return state;
        }
        set
        {
            state = value;
        }
    }

    [EntityAttribute]
    public IfcChangeActionEnum4? ChangeAction
    {
        get
        {
            return changeAction;
        }
        set
        {
            changeAction = value;
        }
    }

    [EntityAttribute]
    public IfcTimeStamp4 LastModifiedDate
    {
        get
        {
            return lastModifiedDate;
        }
        set
        {
            lastModifiedDate = value;
        }
    }

    [EntityAttribute]
    public IfcPersonAndOrganization4 LastModifyingUser
    {
        get
        {
            return lastModifyingUser;
        }
        set
        {
            lastModifyingUser = value;
        }
    }

    [EntityAttribute]
    public IfcApplication4 LastModifyingApplication
    {
        get
        {
            return lastModifyingApplication;
        }
        set
        {
            lastModifyingApplication = value;
        }
    }

    [EntityAttribute]
    public IfcTimeStamp4 CreationDate
    {
        get
        {
            return creationDate;
        }
        set
        {
            creationDate = value;
        }
    }
}
