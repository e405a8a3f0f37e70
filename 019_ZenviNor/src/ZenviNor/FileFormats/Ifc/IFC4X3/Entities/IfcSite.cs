using System.CodeDom.Compiler;
using System.Xml.Serialization;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>
	/// An IfcSite is that part of the real property, including all real property improvements such as buildings, covered by a title (IfcLand title). The land title is only a graphical representation, whereas the information concerning that site is attached to the IfcLand title object. It has several types of addresses, including postal address.
	/// </para>
	/// <para>
	/// An IfcSite can also be thought of as a lot or parcel. It corresponds to the lot or parcel concept present in many nations' jurisdictive systems. The IfcSite has a geographical location and orientation. IfcSite object is placed within the world coordinate system of the project based on the geographic reference coordinates of the project.
	/// </para>
	/// <para>
	/// Objects placed within within an IfcSite which may be a landscape, terrain or man made structures. An IfcSite is contained within a IfcProject object and may contain any other spatial structure object. A IfcSite may also be attached to a larger IfcSite object, for example as a portion of a larger land parcel.
	/// </para>
	/// <para>
	/// In context of IFC version 4 release the IfcSite is now an subtype of an IfcSpatialStructureElement with a decomposition being provided through IfcRelAggregates. This new relationship now provides a clear aggregation that may convery the following spatial structure chain:
	/// </para><para>
	/// IfcProject is decomposed into one or more IfcSite which is decomposed into one or more IfcBuilding which is decomposed into one or more  IfcBuildingStorey.
	/// </para><para>
	/// In previous releases (up to IFC2x3) the IfcSite was referenced directly to the IfcProject object through IfcRelAssignsToProduct relationships.
	/// </para><para>
	/// NOTE In IFC2x3 and previous releases the 'RefLatitude' and 'RefLongitude' together with the 'RefElevation' was used to geospatially locate the full extent of a project. When spacecraft had been reaching space or when the project location was submarine or below sea level it was not always possible to agree on a reference elevation; in this cases values of NULL are accepted in IFC4. There has been also geographic restrictions, first the 'RefLatitude' and 'RefLongitude' have been maintained as optional, then they were made mandatory while a reference elevation has remained optional.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSite : IfcSpatialStructureElement
	{
		#region Fields

		private IfcCompoundPlaneAngleMeasure refLatitude;
		private IfcCompoundPlaneAngleMeasure refLongitude;
		private IfcLengthMeasure refElevation;
		private IfcLabel landTitleNumber;
		private IfcPostalAddress siteAddress;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Reference latitude of the project relative to the true north and defined in degrees, minutes, seconds and millionth of a seconds.
		/// </summary>
		public IfcCompoundPlaneAngleMeasure RefLatitude
		{
			get { return refLatitude; }
			set
			{
				refLatitude = value;
			}
		}

		/// <summary>
		/// Reference longitude of the project relative to the meridian of Greenwich and defined in degrees, minutes, seconds and millionth of a seconds.
		/// </summary>
		public IfcCompoundPlaneAngleMeasure RefLongitude
		{
			get { return refLongitude; }
			set
			{
				refLongitude = value;
			}
		}

		/// <summary>
		/// Height of the reference point above the zero level of the context, to which the spatial structure element is referenced (top of foundation). Examples of the ground level are the sea level, the finished floor zero level, etc. Use unit assigned to the IfcProject, if not explicitly declared at 'RefElevationUnit'. 
		/// </summary>
		public IfcLengthMeasure RefElevation
		{
			get { return refElevation; }
			set
			{
				refElevation = value;
			}
		}

		/// <summary>
		/// Reference to the land title number (or external ID) under which this site is recorded (or registered).
		/// </summary>
		public IfcLabel LandTitleNumber
		{
			get { return landTitleNumber; }
			set
			{
				landTitleNumber = value;
			}
		}

		/// <summary>
		/// The address of the building consisting of a series of lines follow typical local postal delivery address convention. The IfcPostalAddress is either defined for the whole building (this type of address is used for the main entrance) and/or different addresses assigned for each building storey; in the later case this is for instance to reflect different IfcSpace objects with their own spatial address.
		/// </summary>
		public IfcPostalAddress SiteAddress
		{
			get { return siteAddress; }
			set
			{
				siteAddress = value;
			}
		}

		#endregion Properties
	}
}
