namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// An unbranching sequence of curve segments.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCompositeCurve : IfcBoundedCurve, IGeometricProjectionItem
    {
        private IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCompositeCurveSegment> _segments;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLogical _selfIntersect;

        IfcCollection<ICurveElement> IGeometricProjectionItem.Elements
        {
            get
            {
                return this.Segments.Select<ICurveElement>(segment => segment);
            }
        }

        /// <summary>
        /// An ordered set of curve segments.
        /// </summary>
        [StepAttribute]
        [InverseAttribute(PossibleType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCompositeCurveSegment))]
        public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCompositeCurveSegment> Segments
        {
            get
            {
                return this._segments;
            }

            set
            {
                this._segments = value;
            }
        }

        /// <summary>
        /// Indication whether the composite curve intersects itself (TRUE if unknown).
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLogical SelfIntersect
        {
            get
            {
                return this._selfIntersect;
            }

            set
            {
                this._selfIntersect = value;
            }
        }
    }
}
