namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Linq;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcCompositeCurve'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCompositeCurve4
        : IfcBoundedCurve4, IChildCollection, ICurveEntity, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<IfcCompositeCurveSegment4> segments;
        private Types.IfcLogical4 selfIntersect;

        IfcCollection<ISourced> IChildCollection.GetChildren()
        {
            return this.Segments.Select<ISourced>(s => {
                return s;});
        }
        /// <summary>
        /// Gets or sets the 'Segments' field.
        /// </summary>
        [EntityAttributeAttribute()]
        [TypeReference(TargetType = typeof(IfcCompositeCurveSegment4))]
        public IfcCollection<IfcCompositeCurveSegment4> Segments 
        { 
            get
            {
                return this.segments;
            }
            set
            {
                this.segments = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'SelfIntersect' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcLogical4 SelfIntersect 
        { 
            get
            {
                return this.selfIntersect;
            }
            set
            {
                this.selfIntersect = value;
            }
        }
    }
}
