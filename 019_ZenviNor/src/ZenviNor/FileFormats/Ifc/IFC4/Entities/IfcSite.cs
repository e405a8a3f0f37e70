/*
 * Holds a site's geographic reference, land title and postal address as independent properties.
 * Each reads and writes one private field with no conversion or range check, so latitude and
 * longitude are stored exactly as given and no value is derived from another.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcSite 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcproductextension/lexical/ifcsite.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSite : IfcSpatialStructureElement
	{
		/// <summary>
		/// Latitude and longitude use a compound plane-angle type, in which the angle is split into
		/// parts rather than held as one decimal number; this class does not convert between the
		/// two forms.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCompoundPlaneAngleMeasure _refLatitude; //: OPTIONAL IfcCompoundPlaneAngleMeasure;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCompoundPlaneAngleMeasure _refLongitude; //: OPTIONAL IfcCompoundPlaneAngleMeasure;
		/// <summary>
		/// The elevation is a length measure kept apart from the angle pair.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure _refElevation; //: OPTIONAL IfcLengthMeasure;
		/// <summary>
		/// The land title number is a free label with no format imposed.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _landTitleNumber; //: OPTIONAL IfcLabel;
		/// <summary>
		/// SiteAddress refers to an IfcPostalAddress entity, and the setter stores it unchanged.
		/// </summary>
		private IfcPostalAddress _siteAddress; //: OPTIONAL IfcPostalAddress;
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcproductextension/lexical/ifcsite.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCompoundPlaneAngleMeasure @RefLatitude {
			get{ return this._refLatitude; }
			// Latitude and longitude are set independently, so one can be present without the
			// other.
			set{ this._refLatitude = value; }
		}
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcproductextension/lexical/ifcsite.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCompoundPlaneAngleMeasure @RefLongitude {
			get{ return this._refLongitude; }
			set{ this._refLongitude = value; }
		}
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcproductextension/lexical/ifcsite.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure @RefElevation {
			get{ return this._refElevation; }
			set{ this._refElevation = value; }
		}
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcproductextension/lexical/ifcsite.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel @LandTitleNumber {
			get{ return this._landTitleNumber; }
			set{ this._landTitleNumber = value; }
		}
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcproductextension/lexical/ifcsite.htm</remarks>
		[IfcPersistedProperty]
		public IfcPostalAddress @SiteAddress {
			get{ return this._siteAddress; }
			set{ this._siteAddress = value; }
		}
	}
	
}
