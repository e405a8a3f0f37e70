using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPostalAddress : IfcAddress
{
	private IfcLabel internalLocation;

	private IfcCollection<IfcLabel> addressLines;

	private IfcLabel postalBox;

	private IfcLabel town;

	private IfcLabel region;

	private IfcLabel postalCode;

	private IfcLabel country;

	[zkb]
	public IfcLabel InternalLocation
	{
		get
		{
			return internalLocation;
		}
		set
		{
			internalLocation = value;
		}
	}

	[zkb]
	[yzj(fsyq = typeof(IfcLabel))]
	public IfcCollection<IfcLabel> AddressLines
	{
		get
		{
			return addressLines;
		}
		set
		{
			addressLines = value;
		}
	}

	[zkb]
	public IfcLabel PostalBox
	{
		get
		{
			return postalBox;
		}
		set
		{
			postalBox = value;
		}
	}

	[zkb]
	public IfcLabel Town
	{
		get
		{
			return town;
		}
		set
		{
			town = value;
		}
	}

	[zkb]
	public IfcLabel Region
	{
		get
		{
			return region;
		}
		set
		{
			region = value;
		}
	}

	[zkb]
	public IfcLabel PostalCode
	{
		get
		{
			return postalCode;
		}
		set
		{
			postalCode = value;
		}
	}

	[zkb]
	public IfcLabel Country
	{
		get
		{
			return country;
		}
		set
		{
			country = value;
		}
	}
}
