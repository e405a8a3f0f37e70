using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <see cref="IfcFaceBound"/> is a topologically connected boundary of a manifold. It is oriented and may represent
    /// a hole in the underlying surface of a bounded face. The same entity is used to designate both the boundaries of
    /// the outer region of a face, and any included holes. The orientation of the boundary element determines its
    /// semantic meaning, which is: the boundary lies to the left of the domain of the relevant element as it is
    /// traversed.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFaceBound : IfcTopologicalRepresentationItem, shl, mse, uui, IIfcEntity, IDrawingEntity
    {
        #region Metadata

        // Explicit Interface Attributes

        mcv shl.__n50debde4125aec4fd9986511()
        {
            return Bound;
        }

        #endregion

        #region Attributes

        private IfcLoop bound;
        private IfcBoolean orientation;

        /// <summary>
        /// The attribute <strong>Bound</strong> designates the oriented closed path (the <see cref="IfcLoop"/>) that forms the
        /// boundary of this face bound.
        /// </summary>
        [EntityAttribute]
        public IfcLoop Bound { get => bound; set => bound = value; }

        /// <summary>
        /// The attribute <strong>Orientation</strong> determines whether the direction of the oriented closed path should be
        /// used as given, or whether its sense should be reversed, when it is taken as part of the description of the boundary.
        /// </summary>
        [EntityAttribute]
        public IfcBoolean Orientation { get => orientation; set => orientation = value; }

        #endregion
    }
}
