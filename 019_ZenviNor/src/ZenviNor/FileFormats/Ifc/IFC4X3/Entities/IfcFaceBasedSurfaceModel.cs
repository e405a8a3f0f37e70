using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The face based surface model is a shell based surface model and can be used for the multiple (optionally disjoint)
    /// connected face set. Each single connected face set represents then an individual shell.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFaceBasedSurfaceModel : IfcGeometricRepresentationItem, cub, bzb, uui, IIfcEntity, IDrawingEntity
    {
        #region Metadata

        // Explicit Interface Attributes

        IfcCollection<pup> cub.__nf2772b61101465d9f630a7b0()
        {
            return FbsmFaces.Select(new IfcSelect<IfcConnectedFaceSet, pup>(a => a));
        }

        #endregion

        #region Attributes

        private IfcCollection<IfcConnectedFaceSet> fbsmFaces;

        /// <summary>
        /// Component of attribute FbsmFaces.
        /// </summary>
        [EntityAttribute]
        [InverseEntityAttribute(ItemType = typeof(IfcConnectedFaceSet))]
        public IfcCollection<IfcConnectedFaceSet> FbsmFaces { get => fbsmFaces; set => fbsmFaces = value; }

        #endregion
    }
}
