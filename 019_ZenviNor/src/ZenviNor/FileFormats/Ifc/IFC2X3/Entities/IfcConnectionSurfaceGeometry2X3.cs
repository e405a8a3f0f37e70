namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    /// <summary>
    /// Entity class IfcConnectionSurfaceGeometry2X3
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcConnectionSurfaceGeometry2X3 : IfcConnectionGeometry2X3
    {
        private IfcSurfaceOrFaceSurface2X3 surfaceOnRelatingElement;
        private IfcSurfaceOrFaceSurface2X3 surfaceOnRelatedElement;

        /// <summary>
        /// The attribute class SurfaceOnRelatingElement
        /// </summary>
        [EntityAttribute]
        public IfcSurfaceOrFaceSurface2X3 SurfaceOnRelatingElement
        {
            get
            {
                return surfaceOnRelatingElement;
            }
            set
            {
                surfaceOnRelatingElement = value;
            }
        }

        /// <summary>
        /// The attribute class SurfaceOnRelatedElement
        /// </summary>
        [EntityAttribute]
        public IfcSurfaceOrFaceSurface2X3 SurfaceOnRelatedElement
        {
            get
            {
                return surfaceOnRelatedElement;
            }
            set
            {
                surfaceOnRelatedElement = value;
            }
        }
    }
}
