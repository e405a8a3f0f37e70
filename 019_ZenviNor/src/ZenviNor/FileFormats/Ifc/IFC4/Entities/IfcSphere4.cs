namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>A CSG primitive that is defined by specifying its radius. Its local origin is identical with the center of the sphere.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSphere4 : IfcCsgPrimitive3D4, IIfcCurveLike, IIfcEntityWithRepresentation, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure4 m_radius;
        
        double IIfcCurveLike.GetMass()
        {
            return this.Radius.Value.Value;
        }
        
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 Radius
        {
            get
            {
                return this.m_radius;
            }
            set
            {
                this.m_radius = value;
            }
        }
    }
}
