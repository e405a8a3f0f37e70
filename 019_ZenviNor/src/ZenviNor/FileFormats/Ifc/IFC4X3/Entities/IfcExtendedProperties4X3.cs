using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcExtendedProperties4X3 : IfcPropertyAbstraction4X3
{
	private IfcIdentifier4X3 Name_;

	private IfcText4X3 Description_;

	private IfcCollection<IfcProperty4X3> Properties_;

	[EntityAttribute]
	public IfcIdentifier4X3 Name
	{
		get
		{
			return Name_;
		}
		set
		{
			Name_ = value;
		}
	}

	[EntityAttribute]
	public IfcText4X3 Description
	{
		get
		{
			return Description_;
		}
		set
		{
			Description_ = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcProperty4X3))]
	public IfcCollection<IfcProperty4X3> Properties
	{
		get
		{
			return Properties_;
		}
		set
		{
			Properties_ = value;
		}
	}
}
