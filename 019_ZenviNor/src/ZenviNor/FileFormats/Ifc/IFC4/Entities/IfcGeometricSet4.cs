namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>19.3.2.10  IfcGeometricSet v4.0.2.1</para>
    /// <para>A geometric set is a container for elements of 0, 1, 2, and/or 3-dimensional geometric elements of different type. The IfcGeometricSet can be subtyped to be a more specifically defined IfcGeometricCurveSet or to an IfcGeometricSurfaceSet.</para>
    /// <para>The set is not required to be homogeneous (made up of items with the same geometric dimensionality), but the actual class of this entity to be used is restricted to keep under the given boundaries only (e.g. restricted to a set of curves). </para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcGeometricSet
    ///   SUBTYPE OF (IfcGeometricRepresentationItem);
    ///   Elements : SET [1:?] OF IfcGeometricSetSelect;
    /// WHERE
    ///   CorrectDimensions : (IfcGeometricProjectionDirectionConsistent(Elements, 
    ///            NVL(SELF\IfcGeometricRepresentationItem.Dim || IfcPointProjectionDimension(Elements), SELF\IfcGeometricRepresentationItem.Dim))) OR
    ///             (NVL(SELF\IfcGeometricRepresentationItem.Dim || IfcPointProjectionDimension(Elements), SELF\IfcGeometricRepresentationItem.Dim)= 0);
    /// END_ENTITY;
    /// </remarks>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGeometricSet4 : IfcGeometricRepresentationItem4, IIfcSelectSource, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        #region Private Fields


        private IfcCollection<IfcGeometricSetSelect4> elements;


        #endregion
        #region Explicit implementations
        IfcCollection<IIfcSelect> IIfcSelectSource.GetSelections()
        {
            return this.Elements.Select<IIfcSelect>(element => element);
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the Elements attribute.
        /// </summary>
        /// <value>
        /// <para>1-dimensional, 2-dimensional, and/or 3-dimensional geometric elements of different type that are put together into one set. They do not need to be of homogeneous dimensionality.</para>
        /// 
        /// <para>IfcGeometricSetSelect should normally be restricted to be of  one common geometric dimension, the dimension of the whole set.</para>
        /// </value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcGeometricSetSelect4))]
        public IfcCollection<IfcGeometricSetSelect4> Elements
        {
            get { return elements; }
            set { elements = value; }
        }




        #endregion
    }
}
