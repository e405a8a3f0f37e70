using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPerson2X3 : IfcEntityBase
{
	private IfcIdentifier2X3 personId;

	private IfcLabel2X3 familyName;

	private IfcLabel2X3 givenName;

	private IfcCollection<IfcLabel2X3> middleNames;

	private IfcCollection<IfcLabel2X3> prefixTitles;

	private IfcCollection<IfcLabel2X3> suffixTitles;

	private IfcCollection<IfcActorRole2X3> roles;

	private IfcCollection<IfcAddress2X3> addresses;

	[EntityAttribute]
	public IfcIdentifier2X3 PersonId
	{
		get
		{
			return personId;
		}
		set
		{
			personId = value;
		}
	}

	[EntityAttribute]
	public IfcLabel2X3 FamilyName
	{
		get
		{
			return familyName;
		}
		set
		{
			familyName = value;
		}
	}

	[EntityAttribute]
	public IfcLabel2X3 GivenName
	{
		get
		{
			return givenName;
		}
		set
		{
			givenName = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcLabel2X3))]
	public IfcCollection<IfcLabel2X3> MiddleNames
	{
		get
		{
			return middleNames;
		}
		set
		{
			middleNames = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcLabel2X3))]
	public IfcCollection<IfcLabel2X3> PrefixTitles
	{
		get
		{
			return prefixTitles;
		}
		set
		{
			prefixTitles = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcLabel2X3))]
	public IfcCollection<IfcLabel2X3> SuffixTitles
	{
		get
		{
			return suffixTitles;
		}
		set
		{
			suffixTitles = value;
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

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcAddress2X3))]
	public IfcCollection<IfcAddress2X3> Addresses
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

	private bool IsPersonOf(IfcPersonAndOrganization2X3 personAndOrganization)
	{
		if (personAndOrganization.ThePerson != null)
		{
			return personAndOrganization.ThePerson.Equals(this);
		}
		return false;
	}
}
