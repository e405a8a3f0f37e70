namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para xml:space="preserve">Component of a composite curve. The segment has an indication whether the sense of the parent curve is the same as that of the segment.</para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCompositeCurveSegment4X3 : IfcSegment4X3, ISourced, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private Types.IfcBoolean4X3 _SameSense;
        private IfcCurve4X3 _ParentCurve;

        ICurve ISourced.GetSource() => ParentCurve;

        /// <summary>
        /// Boolean to indicate whether the sense given by the parent curve is the same as that given by this segment, true denotes the orientation is the same.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean4X3 SameSense { get { return this._SameSense; } set { this._SameSense = value; } }

        /// <summary>
        /// The curve from which this composite curve segment is defined.
        /// </summary>
        [EntityAttribute]
        public IfcCurve4X3 ParentCurve { get { return this._ParentCurve; } set { this._ParentCurve = value; } }
    }
}
