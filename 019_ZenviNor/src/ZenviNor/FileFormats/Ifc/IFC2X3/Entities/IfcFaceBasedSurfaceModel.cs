using System.Linq;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A IfcFaceBasedSurfaceModel is a free-form surface model consisting of a set of connected faces.
    /// </summary>
    /// <remarks>
    /// IFC definition: ENTITY IfcFaceBasedSurfaceModel
    ///	FbsmFaces : 	SET [1:?] OF IfcConnectedFaceSet;
    ///END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFaceBasedSurfaceModel : IfcGeometricRepresentationItem, IFaceBasedSurfaceModel, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Explicit attribute fields
        private IfcCollection<IfcConnectedFaceSet> mFbsmFaces;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        [CollectionItemType(ItemType = typeof(IfcConnectedFaceSet))]
        public IfcCollection<IfcConnectedFaceSet> FbsmFaces {
            get { return mFbsmFaces; }
            set { mFbsmFaces = value; }
        }
        #endregion
        
        #region IFaceBasedSurfaceModel implementation
        IfcCollection<IConnectedFaceSet> IFaceBasedSurfaceModel.__FbsmFaces() { return FbsmFaces.Select<IConnectedFaceSet>(a0 => { IConnectedFaceSet i = ((IConnectedFaceSet)(a0)); return i; }); }
        
        #endregion
    }
}
