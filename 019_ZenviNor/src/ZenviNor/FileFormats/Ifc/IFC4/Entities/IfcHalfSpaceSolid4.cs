namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>19.3.2.14  IfcHalfSpaceSolid v4.0.2.1</para>
    /// <para>The half space is a basic solid in the three-dimensional space. It comprises all points on one side of a surface. I.e. the half space comprises all points on one side of a surface: it is limited by a planar (like in IfcPlanarHalfSpace) or an arbitrarily curved surface. </para>
    /// <para>The definition of an IfcPolygonalHalfSpace shall fulfil the following rule: All points on the side of the IfcPolygonalHalfSpace are on the positive side of the plane that contains the polygonal base curve (wrt. IfcPlanarHalfSpace). This means that in particular any face inside the polygonal half space shall be a plane.</para>
    /// <para>The shape representation of a single half space is unbounded. The half space is used in operations where the outcome might also be unbounded, e.g. in the Boolean operations with solids. </para>
    /// <para>The half space is a useful construct kept in the geometric model. It should not be sent to a geometric processor of an application. It serves as an operand in the IfcBooleanResult construct. This construct will result in a clipped solid which then can be used further (e.g. in Boolean operations or in lighting usages). </para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcHalfSpaceSolid
    ///   SUBTYPE OF (IfcGeometricRepresentationItem);
    ///   BaseSurface : IfcSurface;
    ///   AgreementFlag : IfcBoolean;
    ///   WHERE
    ///   WR1  : SELF.Dim = 3;
    /// END_ENTITY
    /// (*
    /// 
    /// Informal Propositions:
    /// 
    /// 1) The dimensional exponent of the half space solid is three.
    /// 
    /// Formal Propositions:
    /// 
    ///     Scope Invariant Rules
    /// 
    ///  WR1:
    ///       (SELF.Dim = 3)
    /// *)
    /// </remarks>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcHalfSpaceSolid4 : IfcGeometricRepresentationItem4, IBoundedSpaceEntity, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        #region Private Fields

        private IfcSurface4 baseSurface;

        private IfcBoolean4 agreementFlag;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the BaseSurface attribute.
        /// </summary>
        /// <value>
        /// <para>The surface that defines the half space.</para>
        /// </value>
        [EntityAttribute]
        public IfcSurface4 BaseSurface
        {
            get { return baseSurface; }
            set { baseSurface = value; }
        }

        /// <summary>
        /// Gets or sets the AgreementFlag attribute.
        /// </summary>
        /// <value>
        /// <para>Indicates whether the half space is that side of BaseSurface towards which the surface normal points (TRUE) or if it is the side from which the surface normal points (FALSE).</para>
        /// </value>
        [EntityAttribute]
        public IfcBoolean4 AgreementFlag
        {
            get { return agreementFlag; }
            set { agreementFlag = value; }
        }





        #endregion
    }
}
