using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcElementarySurface definition.
    ///</summary>
    ///<remarks>
    /// The IfcElementarySurface is the basis for surfaces being either IfcPlane, IfcCylindricalSurface, or IfcSphericalSurface.
    /// </remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcElementarySurface : IfcSurface
    {
        /// <summary>
        /// The position and orientation of the surface within its defining coordinate system.
        /// </summary>
        private IfcAxis2Placement3D fdma;
        /// <summary>
        /// The position and orientation of the surface within its defining coordinate system.
        /// </summary>
        [IfcPersistedProperty]
        public IfcAxis2Placement3D Position
        {
            get
            {
                return this.fdma;
            }
            set
            {
                this.fdma = value;
            }
        } 
    }
}
