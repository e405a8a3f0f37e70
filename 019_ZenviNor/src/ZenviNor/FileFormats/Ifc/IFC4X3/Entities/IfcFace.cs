using System;
using System.CodeDom.Compiler;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A <see cref="IfcFace"/> is a bounded surface which facilitates composition of shell-based models or curve-bounded
    /// surfaces. The geometry of a face is given by its underlying surface. The face is automatically bounded by the
    /// intersection of its boundaries with the underlying surface.<br>Each 
    /// <see cref="IfcFace"/> must identify at least one <see cref="IfcFaceOuterBound"/>; this bound represents the "outer"
    /// boundaries of the <see cref="IfcFace"/> and forms part of the definition of the face extents. If a face must have holes,
    /// then it must have one or more <see cref="IfcFaceBound"/>s in addition to the outer boundary.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFace : IfcTopologicalRepresentationItem, vng, mse, uui, IIfcEntity, IDrawingEntity
    {
        #region Metadata

        // Explicit Interface Attributes

        IfcCollection<shl> vng.__nac9a565869d778fccc0befb1()
        {
            return Bounds.Select(new IfcSelect<IfcFaceBound, shl>(a => a));
        }

        #endregion

        #region Attributes

        private IfcCollection<IfcFaceBound> bounds;

        /// <summary>
        /// The attribute <strong>Bounds</strong> gives the list of bounds. The number of bounds within the face is determined by
        /// SIZEOF(<strong>Bounds</strong>). The outer boundary is designated as <see cref="IfcFaceOuterBound"/>, whereas the list
        /// may contain only one outer boundary.
        /// </summary>
        [EntityAttribute]
        [InverseEntityAttribute(ItemType = typeof(IfcFaceBound))]
        public IfcCollection<IfcFaceBound> Bounds { get => bounds; set => bounds = value; }

        #endregion

        #region Functions

        #region HIDDEN

        /// <summary>
        /// Gets whether the face is related to a texture map item.
        /// </summary>
        private bool TextureMappingItem(IfcTextureMap map)
        {
            if (map.MappedTo != null && map.MappedTo.Equals(this)) return true;
            return false;
        }

        #endregion

        #endregion
    }
}
