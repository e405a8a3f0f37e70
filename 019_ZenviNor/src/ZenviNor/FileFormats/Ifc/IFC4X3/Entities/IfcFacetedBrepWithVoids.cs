using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A faceted b-rep is a special case of a BREP (Boundary Representation) in which all faces are polygonal faces, i.e.
    /// the out shell and the voids. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFacetedBrepWithVoids : IfcFacetedBrep, zlt, rfs, sxu, bzb, uui, IIfcEntity, IDrawingEntity
    {
        #region Metadata

        // Explicit Interface Attributes

        IfcCollection<nlw> zlt.__n90035b0443233691a3dc958e()
        {
            return Voids.Select(new IfcSelect<IfcClosedShell, nlw>(a => a));
        }

        #endregion

        #region Attributes

        private IfcCollection<IfcClosedShell> voids;

        /// <summary>
        /// Component of attribute Voids.
        /// </summary>
        [EntityAttribute]
        [InverseEntityAttribute(ItemType = typeof(IfcClosedShell))]
        public IfcCollection<IfcClosedShell> Voids { get => voids; set => voids = value; }

        #endregion
    }
}
