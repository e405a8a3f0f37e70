using System.Linq;
using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>A surface described by rotating a circle about an axis in its own plane.</summary>
    /// <remarks>The definition starts at the circle, with the positive X axis of the position coordinate system coinciding with the positive RefDirection. The circle is then rotated about the Z axis of the position coordinate system. MajorRadius is the distance from the positioning axis of the surface to the center of the circle, and MinorRadius is the radius of the circle. MajorRadius>MinorRadius > 0.</remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcToroidalSurface : IfcElementarySurface
    {

        #region backing fields
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure majorRadius;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure minorRadius;
        #endregion

        #region Entity attributes
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure MajorRadius
        {
            get {return this.majorRadius;}
            set {this.majorRadius = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure MinorRadius
        {
            get {return this.minorRadius;}
            set {this.minorRadius = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
