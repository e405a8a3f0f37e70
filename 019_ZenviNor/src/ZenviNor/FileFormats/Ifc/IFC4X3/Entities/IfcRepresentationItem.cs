using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>The IfcRepresentationItem is the abstract supertype of all representation items. It has no attributes.</para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract partial class IfcRepresentationItem: IfcEntityBase, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {

        #region Explicit or Derived Attribute Semantics

        IfcCollection<IIfcStyledItem> IIfcRepresentationItem.GetStyledByItem()
        {
            return StyledByItem.Select<IIfcStyledItem>(x => x);
        }
        #endregion
        #region Inverse Attribute Semantics

        private bool __IsCorrectLayerAssignment(IfcPresentationLayerAssignment x) => (x.AssignedItems != null && x.AssignedItems.Select<object>(item => item.Value).Contains(this));
        private bool __IsCorrectStyleAssignment(IfcStyledItem x) => (x.Item != null && x.Item.Equals(this));    
        #endregion
    }
    
}
