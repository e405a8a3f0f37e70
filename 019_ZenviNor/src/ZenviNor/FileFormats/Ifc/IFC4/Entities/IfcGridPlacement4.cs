namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>4.3.13.3  IfcGridPlacement v4.0.2.1</para>
    /// <para>An IfcGridPlacement is a special local placement relative to a grid intersection.</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcGridPlacement
    ///   SUBTYPE OF (IfcObjectPlacement);
    ///   PlacementLocation : IfcVirtualGridIntersection;
    ///   PlacementRefDirection : OPTIONAL IfcGridPlacementDirectionSelect;
    /// END_ENTITY;
    /// </remarks>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGridPlacement4 : IfcObjectPlacement4
    {
        #region Private Fields


        private IfcVirtualGridIntersection4 placementLocation;

        private IfcGridPlacementDirectionSelect4 placementRefDirection;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the PlacementLocation attribute.
        /// </summary>
        /// <value>
        /// <para>The placement location is given by the virtual intersection of the 2/3 given grid axes (optimal 3). This is a virtual intersection, that are the intersecting axis curves may not intersect, but they will if extended.</para>
        /// 
        /// <para>The usage of an IfcVirtualGridIntersection is necessary to locate objects outside the perimeter of a grid.</para>
        /// </value>
        [EntityAttribute]
        public IfcVirtualGridIntersection4 PlacementLocation
        {
            get { return placementLocation; }
            set { placementLocation = value; }
        }

        /// <summary>
        /// Gets or sets the PlacementRefDirection attribute.
        /// </summary>
        /// <value>
        /// <para>In a grid, there is a specific reference direction used in the coordinate system. That is the curve direction of the grid's UAxes (1,0,0), or if it exists of the grid's WAxes (0,0,1). If the optional PlacementRefDirection is given, then the indicated additional direction (either the grids U or W axis) is used as positive Z or X direction (of the coordinate system of the grid placed element), depending on the IfcAxis2Placement to which this object placement is relative to.</para>
        /// 
        /// <para>This information is required to resolve ambiguity (relative to which of the two axes directions a given direction e.g. X is measured). If the PlacementRefDirection is not given, then use the u (X-Direction) or W (Z-Axis) directions of the grid.</para>
        /// </value>
        [EntityAttribute]
        public IfcGridPlacementDirectionSelect4 PlacementRefDirection
        {
            get { return placementRefDirection; }
            set { placementRefDirection = value; }
        }





        #endregion
    }
}
