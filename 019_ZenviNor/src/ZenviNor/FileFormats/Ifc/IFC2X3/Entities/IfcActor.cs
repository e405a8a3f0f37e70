using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcActor : IfcObject
{
	private Types.IfcActorSelect theActor;

	[zkb]
	public Types.IfcActorSelect TheActor
	{
		get
		{
			return theActor;
		}
		set
		{
			theActor = value;
		}
	}

	private bool IsRelatingActor(IfcRelAssignsToActor relation)
	{
		if (relation.RelatingActor == null)
		{
			return false;
		}
		IfcActor relatingActor = relation.RelatingActor;
		return relatingActor.Equals(this);
	}
}
