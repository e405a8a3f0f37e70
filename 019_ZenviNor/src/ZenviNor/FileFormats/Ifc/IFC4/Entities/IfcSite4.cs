using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
// ReSharper disable All

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities 
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSite4: IfcSpatialStructureElement4
	{
	    Types.IfcCompoundPlaneAngleMeasure4 refLatitude;
	    Types.IfcCompoundPlaneAngleMeasure4 refLongitude;
	    Types.IfcLengthMeasure4 refElevation;
	    Types.IfcLabel4 landTitleNumber;
	    IfcPostalAddress4 siteAddress;
	    [EntityAttribute]
		public Types.IfcCompoundPlaneAngleMeasure4 RefLatitude
	    {
	        get => refLatitude; 
            set => refLatitude = value;
	    }
	    [EntityAttribute]
		public Types.IfcCompoundPlaneAngleMeasure4 RefLongitude
	    {
	        get => refLongitude; 
            set => refLongitude = value;
	    }
	    [EntityAttribute]
		public Types.IfcLengthMeasure4 RefElevation
	    {
	        get => refElevation; 
            set => refElevation = value;
	    }
	    [EntityAttribute]
		public Types.IfcLabel4 LandTitleNumber
	    {
	        get => landTitleNumber; 
            set => landTitleNumber = value;
	    }
	    [EntityAttribute]
		public IfcPostalAddress4 SiteAddress
	    {
	        get => siteAddress; 
            set => siteAddress = value;
	    }
	}
}
