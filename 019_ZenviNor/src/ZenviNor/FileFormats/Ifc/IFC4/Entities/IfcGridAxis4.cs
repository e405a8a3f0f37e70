namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>4001.4.3.6.7.2  IfcGridAxis v4.0.2.1</para>
    /// <para>An IfcGridAxis provides the definition of the parameterisation of the axes of an IfcGrid.</para>
    /// 
    /// <para>The IfcGridAxis defines the parameterisation for one IfcGrid axes:  in one direction only. This direction is given as used for the definition, by using the axis labels (used as tag for non-numeric axis distances, e.g. as A to D) and the axis curves.</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcGridAxis
    ///   SUBTYPE OF (IfcEntity);
    ///   AxisTag       : OPTIONAL IfcLabel;
    ///   AxisCurve     : IfcCurve;
    ///   SameSense     : IfcBoolean;
    /// WHERE
    ///   AxisIsU         : IfcGridHasMatchingUAxis(SELF, SELF.IfcGridAxis.AxisCurve);
    ///   AxisIsV         : IfcGridHasMatchingVAxis(SELF, SELF.IfcGridAxis.AxisCurve);
    ///   AxisIsW         : IfcGridHasMatchingWAxis(SELF, SELF.IfcGridAxis.AxisCurve);
    ///   AttachedToGrid  : IfcGridAxisAttachedToGrid(SELF);
    ///   LegalAxisCurve  : IfcLegalGridAxisCurve(AxisCurve);
    /// END_ENTITY;
    /// </remarks>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGridAxis4 : IfcEntityBase
    {
        #region Private Fields


        private IfcLabel4 axisTag;

        private IfcCurve4 axisCurve;

        private IfcBoolean4 sameSense;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the AxisTag attribute.
        /// </summary>
        /// <value>
        /// <para>The tag used to designate the IfcGridAxis. This can be used if the parameterisation is mainly given by using a different labelling (axis distances) then the relevant part of the grid.</para>
        /// 
        /// <para>IfcGridAxis, where no AxisTag is assigned could be used to fill holes in the grid, given e.g. IfcGridAxis used to designate on each level a different set of axis, while using the same row / column numbers:  in this case the axes could have e.g. axis row numbers A to K, but for one level A and B are missing.</para>
        /// </value>
        [EntityAttribute]
        public IfcLabel4 AxisTag
        {
            get { return axisTag; }
            set { axisTag = value; }
        }

        /// <summary>
        /// Gets or sets the AxisCurve attribute.
        /// </summary>
        /// <value>
        /// <para>The curve that is the geometric representation of this grid axis. The curve is assumed to be in plane z=0. The curve is normally IfcPolyline or IfcTrimmedCurve (if trimmed between two end (intersection) points), in the later cases not only the end points are required, but points to define the direction of the curve are required, if the curve is not in 0 (1,0,0) direction.</para>
        /// </value>
        [EntityAttribute]
        public IfcCurve4 AxisCurve
        {
            get { return axisCurve; }
            set { axisCurve = value; }
        }

        /// <summary>
        /// Gets or sets the SameSense attribute.
        /// </summary>
        /// <value>
        /// <para>Indication, whether the sense of the given IfcGridAxis curve used for the grid axis parameterisation agrees with the sense of the IfcGrid's U, V, or WAxis.</para>
        /// </value>
        [EntityAttribute]
        public IfcBoolean4 SameSense
        {
            get { return sameSense; }
            set { sameSense = value; }
        }





        #endregion
        #region IfcGrid predicates

        private bool IsWAxisOf(IfcGrid4 grid)
        {
            if (grid.WAxes != null && grid.WAxes.Contains(this))
                return true;
            return false;
        }

        private bool IsVAxisOf(IfcGrid4 grid)
        {
            if (grid.VAxes != null && grid.VAxes.Contains(this))
                return true;
            return false;
        }

        private bool IsUAxisOf(IfcGrid4 grid)
        {
            if (grid.UAxes != null && grid.UAxes.Contains(this))
                return true;
            return false;
        }

        #endregion
        #region IfcVirtualGridIntersection predicates

        private bool IsIntersectingAxisOf(IfcVirtualGridIntersection4 intersection)
        {
            if (intersection.IntersectingAxes != null && intersection.IntersectingAxes.Contains(this))
                return true;
            return false;
        }

        #endregion
    }
}
