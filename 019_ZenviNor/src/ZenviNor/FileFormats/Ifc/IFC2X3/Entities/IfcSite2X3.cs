using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// 
    ///The IfcSite may have different purpose. It could indicate the site on to which the building is established, or a campus area including different out-of-building facilities like traffic roads, campus green areas, or the site container for outside furniture, streetlamps, walkways and fountains. 
    /// 
    /// The IfcSite is also used to provide a common shared spatial context within larger integrated project models, or within coordination or facility management models. 
    /// 
    /// Spatial context: The IfcSite element should be part of the spatial breakdown structure and a direct aggregate of the IfcProject.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSite2X3 : IfcSpatialStructureElement2X3
    {
        private IfcCompoundPlaneAngleMeasure2X3 refLatitude;
        private IfcCompoundPlaneAngleMeasure2X3 refLongitude;
        private IfcLengthMeasure2X3 refElevation;
        private IfcLabel2X3 landTitleNumber;
        private IfcPostalAddress2X3 siteAddress;

        /// <summary>
        /// 
        ///          Reference latitude is defined as the latitude of a position on the building sites ground level.
        /// </summary>
        [EntityAttributeAttribute]
        public IfcCompoundPlaneAngleMeasure2X3 RefLatitude
        {
            get { return this.refLatitude; }
            set { this.refLatitude = value; }
        }
        
        /// <summary>
        /// 
        ///          Reference longitude is defined as the longitude of a position on the building sites ground level.
        /// </summary>
        [EntityAttributeAttribute]
        public IfcCompoundPlaneAngleMeasure2X3 RefLongitude
        {
            get { return this.refLongitude; }
            set { this.refLongitude = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcLengthMeasure2X3 RefElevation
        {
            get { return this.refElevation; }
            set { this.refElevation = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcLabel2X3 LandTitleNumber
        {
            get { return this.landTitleNumber; }
            set { this.landTitleNumber = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcPostalAddress2X3 SiteAddress
        {
            get { return this.siteAddress; }
            set { this.siteAddress = value; }
        }
    }
}
