/*
 * Models the containment of products in a spatial element. EstimateMaxSize returns a non-null
 * GetOverrideSize value unchanged. Otherwise it adds to a fixed 200 the estimate of every
 * contained product, three for each gap between them, and the spatial element's estimate.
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
    public class IfcRelContainedInSpatialStructure : IfcRelConnects
    {
        #region Properties
        
        private IfcCollection<IfcProduct> relatedElements;
        [IfcEntityProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcProduct))]
        public IfcCollection<IfcProduct> RelatedElements { get { return relatedElements; } set { relatedElements = value; } }

        private IfcSpatialElement relatingStructure;
        [IfcEntityProperty]
        public IfcSpatialElement RelatingStructure { get { return relatingStructure; } set { relatingStructure = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // A null product list adds one, while four products estimating 20 each add 80 + 3 * 3
            // = 89.
            if (RelatedElements != null) {
                foreach (IfcProduct item in RelatedElements) {
                    total += item.EstimateMaxSize();
                }

                total += (uint)((RelatedElements.Count - 1) * 3);
            } else {
                total += 1;
            }

            // A null spatial element adds nothing to the total.
            if (RelatingStructure != null) total += RelatingStructure.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
