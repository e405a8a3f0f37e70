using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcEllipse definition.
    ///</summary>
    ///<remarks>
    /// The ellipse is defined by the semi axis lengths. When parameterized, the values of the parameter range from 0 (inclusive) at the major axis (SemiAxis1) to 2pi (exclusive) at the same axis.
    /// </remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEllipse : IfcConic, IEllipseCurveEntity, IConicEntity, ICurveEntity, IGeometricEntity, IRepresentationItemEntity, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// Length of the first (major axis) semi axis of the ellipse.
        /// </summary>
        private IfcPositiveLengthMeasure fdmb;
        /// <summary>
        /// Length of the first (major axis) semi axis of the ellipse.
        /// </summary>
        [IfcPersistedProperty]
        public IfcPositiveLengthMeasure SemiAxis1
        {
            get
            {
                return this.fdmb;
            }
            set
            {
                this.fdmb = value;
            }
        } 
        /// <summary>
        /// Length of the second (minor axis) semi axis of the ellipse.
        /// </summary>
        private IfcPositiveLengthMeasure fdmc;
        /// <summary>
        /// Length of the second (minor axis) semi axis of the ellipse.
        /// </summary>
        [IfcPersistedProperty]
        public IfcPositiveLengthMeasure SemiAxis2
        {
            get
            {
                return this.fdmc;
            }
            set
            {
                this.fdmc = value;
            }
        }
        double IEllipseCurveEntity.GetSemiAxis1()
        {
            return SemiAxis1.Value.Value;
        }
        double IEllipseCurveEntity.GetSemiAxis2()
        {
            return SemiAxis2.Value.Value;
        }
    }
}
