/*
 * Extends the element connection with a list of realizing elements and an optional connection type
 * label. EstimateMaxSize returns a non-null GetOverrideSize value unchanged. Otherwise it adds to
 * a fixed 200 each realizing element's estimate, three for each gap between list items, and the
 * label's estimate. A null list or a null label adds one.
 */
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements
    {
        #region Properties
        
        private IfcCollection<IfcElement> realizingElements;
        [IfcEntityProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcElement))]
        public IfcCollection<IfcElement> RealizingElements { get { return realizingElements; } set { realizingElements = value; } }

        private IfcLabel connectionType;
        [IfcEntityProperty]
        public IfcLabel ConnectionType { get { return connectionType; } set { connectionType = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // Two elements estimating 50 and 30 add 80 + (2 - 1) * 3 = 83.
            if (RealizingElements != null) {
                foreach (IfcElement item in RealizingElements) {
                    total += item.EstimateMaxSize();
                }

                total += (uint)((RealizingElements.Count - 1) * 3);
            } else {
                total += 1;
            }

            // A null label adds one, so with the list above and no label the result is 200 + 83 +
            // 1 = 284.
            if (ConnectionType != null) {
                total += ConnectionType.EstimateMaxSize();
            } else {
                total += 1;
            }

            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
