namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>4001.4.3.6.7.1  IfcGrid v4.0.2.1</para>
    /// <para>An IfcGrid in IFC is a special element. It could be used to replace or supplement (e.g. for interconnection of separate segments) 1D layout curves in sufficiently simple cases.</para>
    /// </summary>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGrid4 : IfcProduct4
    {
        #region Private Fields


        private IfcCollection<IfcGridAxis4> uAxes;

        private IfcCollection<IfcGridAxis4> vAxes;

        private IfcCollection<IfcGridAxis4> wAxes;

        private System.Nullable<IfcGridTypeEnum4> predefinedType;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the UAxes attribute.
        /// </summary>
        /// <value>
        /// <para>The definitions of the u-axes, with the distances of the axes in horizontal direction. A two dimensional grid is assumed in plane z = 0 (IfcAxis2Placement2D), three dimensional grids could be realized by additional parameterization (definition of coordinates in further dimensions, delivered by the bounding geometry).</para>
        /// </value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcGridAxis4))]
        public IfcCollection<IfcGridAxis4> UAxes
        {
            get { return uAxes; }
            set { uAxes = value; }
        }

        /// <summary>
        /// Gets or sets the VAxes attribute.
        /// </summary>
        /// <value>
        /// <para>Definitions of the v-axes, given similar as the u-axes; with the distances of the axes in vertical direction.</para>
        /// </value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcGridAxis4))]
        public IfcCollection<IfcGridAxis4> VAxes
        {
            get { return vAxes; }
            set { vAxes = value; }
        }

        /// <summary>
        /// Gets or sets the WAxes attribute.
        /// </summary>
        /// <value>
        /// <para>Definitions of the w-axes, given similar as the u-axes; with the distances of the axes in z direction. If the w-axes are not given, then a two dimensional grid is assumed (u and v axes), and the u and v axes corresponding to the given w-values are given as missing (nil). The u, v and w-axes do not need to be cut in only 90 degree, although this is very likely in most construction related instances.</para>
        /// </value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcGridAxis4))]
        public IfcCollection<IfcGridAxis4> WAxes
        {
            get { return wAxes; }
            set { wAxes = value; }
        }

        /// <summary>
        /// Gets or sets the PredefinedType attribute.
        /// </summary>
        /// <value>
        /// <para>The type of the grid is identified by the given type enumeration.</para>
        /// 
        /// <para>When USERDEFINED is assigned, then the element's ObjectType shall be given.</para>
        /// </value>
        [EntityAttribute]
        public System.Nullable<IfcGridTypeEnum4> PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }





        #endregion
        #region IfcRelContainedInSpatialStructure predicates

        private bool IsContainedIn(IfcRelContainedInSpatialStructure4 relation)
        {
            if (relation.RelatedElements != null && relation.RelatedElements.Contains(this))
                return true;
            return false;
        }

        #endregion
    }
}
