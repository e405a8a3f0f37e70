namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    /// <summary>
    /// Entity class IfcConnectionPortGeometry2X3
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcConnectionPortGeometry2X3 : IfcConnectionGeometry2X3
    {
        private IfcAxis2Placement2X3 locationAtRelatingElement;
        private IfcAxis2Placement2X3 locationAtRelatedElement;
        private IfcProfileDef2X3 profileOfPort;

        /// <summary>
        /// The attribute class LocationAtRelatingElement
        /// </summary>
        [EntityAttribute]
        public IfcAxis2Placement2X3 LocationAtRelatingElement
        {
            get
            {
                return locationAtRelatingElement;
            }
            set
            {
                locationAtRelatingElement = value;
            }
        }

        /// <summary>
        /// The attribute class LocationAtRelatedElement
        /// </summary>
        [EntityAttribute]
        public IfcAxis2Placement2X3 LocationAtRelatedElement
        {
            get
            {
                return locationAtRelatedElement;
            }
            set
            {
                locationAtRelatedElement = value;
            }
        }

        /// <summary>
        /// The attribute class ProfileOfPort
        /// </summary>
        [EntityAttribute]
        public IfcProfileDef2X3 ProfileOfPort
        {
            get
            {
                return profileOfPort;
            }
            set
            {
                profileOfPort = value;
            }
        }
    }
}
