using ZenviNor.FileFormats.Ifc.IFC4.BaseClasses;

using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract partial class IfcRepresentationItem : IfcEntityBase, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Component collections
        #endregion
        #region Inverse attribute
        IfcCollection<IIfcStyledItem> IIfcRepresentationItem.GetStyledByItem()
        {
            return StyledByItem
                .Select<IIfcStyledItem>(a => a);
        }
        #endregion
        #region Property wrappers
        #endregion
        #region Methods
        #endregion
        #region Non-public
        private bool LayerAssignmentsCondition(IfcPresentationLayerAssignment a)
        {
            if (a.AssignedItems != null)
            {
                return a.AssignedItems
                    .Select<object>(i => i.Value)
                    .Contains(this);
            }
            return false;
        }
        private bool StyledItemCondition(IfcStyledItem a)
        {
            if ((object)a.Item != null)
            {
                return a.Item.Equals((object)this);
            }
            return false;
        }
        #endregion
    }
}
