namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para xml:space="preserve">An optionally closed curve comprising a list of bounded curves that are connected. <see cref="IfcCompositeCurve4X3.Segments"/> is the list of curve segments.</para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCompositeCurve4X3 : IfcBoundedCurve4X3, IChildCollection, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<IfcSegment4X3> _Segments;
        private Types.IfcLogical4X3 _SelfIntersect;

        IfcCollection<ISourced> IChildCollection.GetChildren() => Segments.Select<ISourced>(segment => (ISourced)segment);

        /// <summary>
        /// Defines the segments from which the composite curve is built. At least one segment shall be supplied.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcSegment4X3))]
        public IfcCollection<IfcSegment4X3> Segments { get { return this._Segments; } set { this._Segments = value; } }

        /// <summary>
        /// <para>Set to TRUE if the composite curve intersects itself, otherwise set to FALSE.</para>
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLogical4X3 SelfIntersect { get { return this._SelfIntersect; } set { this._SelfIntersect = value; } }
    }
}
