using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <see cref="IfcFaceSurface"/> is a <see cref="IfcFace"/> that is bounded only by its face boundaries. The geometry
    /// of a face surface is defined by its geometric surface as given by its underlying surface. A unique underlying surface
    /// is defined for each face. The extent of the face is the intersection of its bounds with the unbounded underlying
    /// surface.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFaceSurface : IfcFace
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcSurface faceSurface;
        private IfcBoolean sameSense;

        /// <summary>
        /// Component of attribute FaceSurface.
        /// </summary>
        [EntityAttribute]
        public IfcSurface FaceSurface { get => faceSurface; set => faceSurface = value; }

        /// <summary>
        /// Component of attribute SameSense.
        /// </summary>
        [EntityAttribute]
        public IfcBoolean SameSense { get => sameSense; set => sameSense = value; }

        #endregion
    }
}
