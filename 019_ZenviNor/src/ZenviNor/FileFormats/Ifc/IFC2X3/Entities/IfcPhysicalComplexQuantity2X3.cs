using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPhysicalComplexQuantity2X3 : IfcPhysicalQuantity2X3
{
	private IfcCollection<IfcPhysicalQuantity2X3> hasQuantities;

	private IfcLabel2X3 discrimination;

	private IfcLabel2X3 quality;

	private IfcLabel2X3 usage;

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcPhysicalQuantity2X3))]
	public IfcCollection<IfcPhysicalQuantity2X3> HasQuantities
	{
		get
		{
			return hasQuantities;
		}
		set
		{
			hasQuantities = value;
		}
	}

	[EntityAttribute]
	public IfcLabel2X3 Discrimination
	{
		get
		{
			return discrimination;
		}
		set
		{
			discrimination = value;
		}
	}

	[EntityAttribute]
	public IfcLabel2X3 Quality
	{
		get
		{
			return quality;
		}
		set
		{
			quality = value;
		}
	}

	[EntityAttribute]
	public IfcLabel2X3 Usage
	{
		get
		{
			return usage;
		}
		set
		{
			usage = value;
		}
	}
}
