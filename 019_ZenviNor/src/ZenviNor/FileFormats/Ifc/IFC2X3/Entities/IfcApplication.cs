using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcApplication : IfcEntityBase
{
	private IfcOrganization applicationDeveloper;

	private Types.IfcLabel version;

	private Types.IfcLabel applicationFullName;

	private Types.IfcIdentifier applicationIdentifier;

	[zkb]
	public IfcOrganization ApplicationDeveloper
	{
		get
		{
			return applicationDeveloper;
		}
		set
		{
			applicationDeveloper = value;
		}
	}

	[zkb]
	public Types.IfcLabel Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	[zkb]
	public Types.IfcLabel ApplicationFullName
	{
		get
		{
			return applicationFullName;
		}
		set
		{
			applicationFullName = value;
		}
	}

	[zkb]
	public Types.IfcIdentifier ApplicationIdentifier
	{
		get
		{
			return applicationIdentifier;
		}
		set
		{
			applicationIdentifier = value;
		}
	}
}
