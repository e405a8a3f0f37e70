using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcPostalAddress4 : IfcAddress4
{

 private IfcLabel4 internalLocation;
		[EntityAttribute]
		public IfcLabel4 InternalLocation
		{
			get { return internalLocation; }
			set
			{
				internalLocation = value;
			}

		}
 private IfcCollection<IfcLabel4> addressLines;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLabel4))]
		public IfcCollection<IfcLabel4> AddressLines
		{
			get { return addressLines; }
			set
			{
				addressLines = value;
			}

		}
 private IfcLabel4 postalBox;
		[EntityAttribute]
		public IfcLabel4 PostalBox
		{
			get { return postalBox; }
			set
			{
				postalBox = value;
			}

		}
 private IfcLabel4 town;
		[EntityAttribute]
		public IfcLabel4 Town
		{
			get { return town; }
			set
			{
				town = value;
			}

		}
 private IfcLabel4 region;
		[EntityAttribute]
		public IfcLabel4 Region
		{
			get { return region; }
			set
			{
				region = value;
			}

		}
 private IfcLabel4 postalCode;
		[EntityAttribute]
		public IfcLabel4 PostalCode
		{
			get { return postalCode; }
			set
			{
				postalCode = value;
			}

		}
 private IfcLabel4 country;
		[EntityAttribute]
		public IfcLabel4 Country
		{
			get { return country; }
			set
			{
				country = value;
			}

		}
}
}
