using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcSite4X3 : IfcSpatialStructureElement4X3
	{
		private IfcCompoundPlaneAngleMeasure4X3 refLatitude;
		private IfcCompoundPlaneAngleMeasure4X3 refLongitude;
		private IfcLengthMeasure4X3 refElevation;
		private IfcLabel4X3 landTitleNumber;
		private IfcPostalAddress4X3 siteAddress;

		[EntityAttribute]
		public IfcCompoundPlaneAngleMeasure4X3 RefLatitude
		{
			get
			{
				return this.refLatitude;
			}

			set
			{
				this.refLatitude = value;
			}
		}

		[EntityAttribute]
		public IfcCompoundPlaneAngleMeasure4X3 RefLongitude
		{
			get
			{
				return this.refLongitude;
			}

			set
			{
				this.refLongitude = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4X3 RefElevation
		{
			get
			{
				return this.refElevation;
			}

			set
			{
				this.refElevation = value;
			}
		}

		[EntityAttribute]
		public IfcLabel4X3 LandTitleNumber
		{
			get
			{
				return this.landTitleNumber;
			}

			set
			{
				this.landTitleNumber = value;
			}
		}

		[EntityAttribute]
		public IfcPostalAddress4X3 SiteAddress
		{
			get
			{
				return this.siteAddress;
			}

			set
			{
				this.siteAddress = value;
			}
		}
}
	#endregion

}
