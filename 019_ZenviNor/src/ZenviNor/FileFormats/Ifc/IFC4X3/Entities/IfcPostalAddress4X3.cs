using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{


[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
/// <summary>Includes a specification of postal addresses as it may apply to an organizations or persons postal mailing addresses. Note that this entity has two naming variants using either "code" or "number" as part of the name depending on the locality, e.g. countries, for which it is being adopted. It is the intent of IFC-SPF II and subsequent IFC-SPF implementations to apply an alias name so that only one of these names need be implemented, and the correct naming variant will be provided through the Part 21 exchange format on import for the defined localities.
/// <p>PostalBox is the postbox within a special area. If this is specified, then the PostalCode specifies the postal code to access the special area. If the PostalBox is not specified then the postal box is the same as the post code.</p>&#xA;<br/>
/// <br/>&#xA;<br/>&#xA;<pre>Tags: ent, loc, spl, res, usr, map, use</pre></summary>
public class IfcPostalAddress4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAddress4X3
{
	/// <summary>Identifier of a place within a building with relative address.</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 internalLocation;
	/// <summary>Identifier of a place within a building with relative address.</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 InternalLocation { get { return internalLocation; } set { internalLocation = value; } }

	/// <summary>Actual postal information lines.</summary>
	private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3> addressLines;
	/// <summary>Actual postal information lines.</summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3))]
	public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3> AddressLines { get { return addressLines; } set { addressLines = value; } }

	/// <summary>Optional identifier for special postal service.</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 postalBox;
	/// <summary>Optional identifier for special postal service.</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 PostalBox { get { return postalBox; } set { postalBox = value; } }

	/// <summary>Post town.</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 town;
	/// <summary>Post town.</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Town { get { return town; } set { town = value; } }

	/// <summary>Region, state or province.</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 region;
	/// <summary>Region, state or province.</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Region { get { return region; } set { region = value; } }

	/// <summary>Post code.</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 postalCode;
	/// <summary>Post code.</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 PostalCode { get { return postalCode; } set { postalCode = value; } }

	/// <summary>Constant value defined as: UNITED NATIONS TERRITORY, either scheduled in ISO 3166 (current list), or gross errors as listed at CIGREF.
	/// Note: the value in Country is normally evaluated as enum. The String representation is used to allow user-defined values which are NOT UN locations.</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 country;
	/// <summary>Constant value defined as: UNITED NATIONS TERRITORY, either scheduled in ISO 3166 (current list), or gross errors as listed at CIGREF.
	/// Note: the value in Country is normally evaluated as enum. The String representation is used to allow user-defined values which are NOT UN locations.</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Country { get { return country; } set { country = value; } }

}

}
