using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcEllipseProfileDef definition.
    ///</summary>
    ///<remarks>
    /// The IfcEllipseProfileDef defines an elliptical profile by its semi axis lengths. The ellipse is centered at the XY plane of the local placement of the profile. The local placement and profile coordinate system is by convention given by the right handed, orthogonal, positive PELVILIA coordinate system. The ellipse is centered at the origin. See IfcProfileDef for further description.
    /// </remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEllipseProfileDef : IfcParameterizedProfileDef, IEllipseProfileEntity, IParameterizedProfileEntity, IProfileEntity, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// Length of the first (major axis) semi axis of the ellipse. Note that by convention the XDim and YDim is also used as geometric constraint (bounding box) for the outline of the ellipse.
        /// </summary>
        private IfcPositiveLengthMeasure fdmd;
        /// <summary>
        /// Length of the first (major axis) semi axis of the ellipse. Note that by convention the XDim and YDim is also used as geometric constraint (bounding box) for the outline of the ellipse.
        /// </summary>
        [IfcPersistedProperty]
        public IfcPositiveLengthMeasure SemiAxis1
        {
            get
            {
                return this.fdmd;
            }
            set
            {
                this.fdmd = value;
            }
        } 
        /// <summary>
        /// Length of the second (minor axis) semi axis of the ellipse. Note that by convention the XDim and YDim is also used as geometric constraint (bounding box) for the outline of the ellipse.
        /// </summary>
        private IfcPositiveLengthMeasure fdme;
        /// <summary>
        /// Length of the second (minor axis) semi axis of the ellipse. Note that by convention the XDim and YDim is also used as geometric constraint (bounding box) for the outline of the ellipse.
        /// </summary>
        [IfcPersistedProperty]
        public IfcPositiveLengthMeasure SemiAxis2
        {
            get
            {
                return this.fdme;
            }
            set
            {
                this.fdme = value;
            }
        }
        double IEllipseProfileEntity.GetSemiAxis1()
        {
            return SemiAxis1.Value.Value;
        }
        double IEllipseProfileEntity.GetSemiAxis2()
        {
            return SemiAxis2.Value.Value;
        }
    }
}
