using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPersonAndOrganization2X3 : IfcEntityBase
{
	private IfcPerson2X3 thePerson;

	private IfcOrganization2X3 theOrganization;

	private IfcCollection<IfcActorRole2X3> roles;

	[EntityAttribute]
	public IfcPerson2X3 ThePerson
	{
		get
		{
			return thePerson;
		}
		set
		{
			thePerson = value;
		}
	}

	[EntityAttribute]
	public IfcOrganization2X3 TheOrganization
	{
		get
		{
			return theOrganization;
		}
		set
		{
			theOrganization = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcActorRole2X3))]
	public IfcCollection<IfcActorRole2X3> Roles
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
}
