using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcActorRole : IfcEntityBase
{
	private Nullable<Types.IfcRoleEnum> role;

	private Types.IfcLabel userDefinedRole;

	private Types.IfcText description;

	[zkb]
	public Nullable<Types.IfcRoleEnum> Role
	{
		get
		{
			return role;
		}
		set
		{
			role = value;
		}
	}

	[zkb]
	public Types.IfcLabel UserDefinedRole
	{
		get
		{
			return userDefinedRole;
		}
		set
		{
			userDefinedRole = value;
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
}
