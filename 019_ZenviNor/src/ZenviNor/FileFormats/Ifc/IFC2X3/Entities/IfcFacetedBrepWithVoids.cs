using System.Linq;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// An IfcFacetedBrepWithVoids is a manifold solid brep whose interior contains one or more voids, each of them bounded by a closed shell.
    /// </summary>
    /// <remarks>
    /// IFC definition: ENTITY IfcFacetedBrepWithVoids
    ///	Voids : 		SET [1:?] OF IfcClosedShell;
    ///END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFacetedBrepWithVoids : IfcManifoldSolidBrep, IFacetedBrepWithVoids, IManifoldSolidBrep, ISolidModel, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Explicit attribute fields
        private IfcCollection<IfcClosedShell> mVoids;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        [CollectionItemType(ItemType = typeof(IfcClosedShell))]
        public IfcCollection<IfcClosedShell> Voids {
            get { return mVoids; }
            set { mVoids = value; }
        }
        #endregion
        
        #region IFacetedBrepWithVoids implementation
        IfcCollection<IClosedShell> IFacetedBrepWithVoids.__Voids() { return Voids.Select<IClosedShell>(a0 => { IClosedShell i = ((IClosedShell)(a0)); return i; }); }
        
        #endregion
    }
}
