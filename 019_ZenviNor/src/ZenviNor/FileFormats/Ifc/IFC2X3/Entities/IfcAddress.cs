using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcAddress : IfcEntityBase
{
	private Nullable<Types.IfcAddressTypeEnum> purpose;

	private Types.IfcText description;

	private Types.IfcLabel userDefinedPurpose;

	[zkb]
	public Nullable<Types.IfcAddressTypeEnum> Purpose
	{
		get
		{
			return purpose;
		}
		set
		{
			purpose = value;
		}
	}

	[zkb]
	public Types.IfcText Description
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

	[zkb]
	public Types.IfcLabel UserDefinedPurpose
	{
		get
		{
			return userDefinedPurpose;
		}
		set
		{
			userDefinedPurpose = value;
		}
	}

	private bool IsAddressOfPerson(IfcPerson person)
	{
		if (person.Addresses == null)
		{
			return false;
		}
		IfcCollection<IfcAddress> addresses = person.Addresses;
		return addresses.Contains(this);
	}

	private bool IsAddressOfOrganization(IfcOrganization organization)
	{
		if (organization.Addresses == null)
		{
			return false;
		}
		IfcCollection<IfcAddress> addresses = organization.Addresses;
		return addresses.Contains(this);
	}
}
