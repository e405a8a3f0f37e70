using System.Linq;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// An IfcFace is a simple closed boundary (or profile) which defines an area; it is defined by its bounds, i.e. one outer bound and zero or more possible void bounds that identify holes in the face.
    /// </summary>
    /// <remarks>
    /// IFC definition: ENTITY IfcFace;
    ///	Bounds : 		SET [1:?] OF IfcFaceBound;
    ///END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFace : IfcTopologicalRepresentationItem, IFace, ITopologicalRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Explicit attribute fields
        private IfcCollection<IfcFaceBound> mBounds;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        [CollectionItemType(ItemType = typeof(IfcFaceBound))]
        public IfcCollection<IfcFaceBound> Bounds {
            get { return mBounds; }
            set { mBounds = value; }
        }
        #endregion
        
        #region IFace implementation
        IfcCollection<IFaceBound> IFace.__Bounds() { return Bounds.Select<IFaceBound>(a0 => { IFaceBound i = ((IFaceBound)(a0)); return i; }); }
        
        #endregion
    }
}
