using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcPhysicalQuantity2X3 : IfcEntityBase
{
	private IfcLabel2X3 name;

	private IfcText2X3 description;

	[EntityAttribute]
	public IfcLabel2X3 Name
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
	public IfcText2X3 Description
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

	private bool IsPartOf(IfcPhysicalComplexQuantity2X3 complexQuantity)
	{
		if (complexQuantity.HasQuantities != null)
		{
			return complexQuantity.HasQuantities.Contains(this);
		}
		return false;
	}
}
