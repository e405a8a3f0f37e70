using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcToroidalSurface4X3 : IfcElementarySurface4X3   
    {
        private IfcPositiveLengthMeasure4X3 majorRadius;
        private IfcPositiveLengthMeasure4X3 minorRadius;
        
        /// <summary>
        /// &lt;p&gt;Major radius, the radius of the central axis of the torus to the center of the tubelike volume.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcPositiveLengthMeasure4X3 MajorRadius
        {
            get
            {
                return   majorRadius;
            }
            
            set
            {
                majorRadius = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;Minor radius, the radius of the tubelike volume.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcPositiveLengthMeasure4X3 MinorRadius
        {
            get
            {
                return   minorRadius;
            }
            
            set
            {
                minorRadius = value;
            }
        }
    }
}
