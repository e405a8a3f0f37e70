/*
 * Models coverings attached to a building element. EstimateMaxSize returns a non-null
 * GetOverrideSize value unchanged. Otherwise it adds to a fixed 200 the element's estimate, each
 * covering's estimate and three for each gap between coverings.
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
    public class IfcRelCoversBldgElements : IfcRelConnects
    {
        #region Properties
        
        private IfcElement relatingBuildingElement;
        [IfcEntityProperty]
        public IfcElement RelatingBuildingElement { get { return relatingBuildingElement; } set { relatingBuildingElement = value; } }

        private IfcCollection<IfcCovering> relatedCoverings;
        [IfcEntityProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcCovering))]
        public IfcCollection<IfcCovering> RelatedCoverings { get { return relatedCoverings; } set { relatedCoverings = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // A null building element adds nothing to the total.
            if (RelatingBuildingElement != null) total += RelatingBuildingElement.EstimateMaxSize();
            // Coverings estimating 40 and 60 add 100 + 3 = 103, so the total becomes 303 when no
            // element is set; a null list adds one instead.
            if (RelatedCoverings != null) {
                foreach (IfcCovering item in RelatedCoverings) {
                    total += item.EstimateMaxSize();
                }

                total += (uint)((RelatedCoverings.Count - 1) * 3);
            } else {
                total += 1;
            }

            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
