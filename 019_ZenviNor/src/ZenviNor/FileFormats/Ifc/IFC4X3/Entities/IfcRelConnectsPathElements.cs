/*
 * Extends the element connection with a priority list and an optional connection type enum for
 * each side. EstimateMaxSize returns a non-null GetOverrideSize value unchanged. Otherwise it
 * starts from a fixed 200 and adds the item estimates and separators of both lists and the enum
 * name lengths. Any null attribute adds one.
 */
using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsPathElements : IfcRelConnectsElements
    {
        #region Properties
        
        /// <summary>
        /// The estimate sizes both priority lists item by item, so it grows with the number of
        /// entries.
        /// </summary>
        private IfcCollection<IfcInteger> relatingPriorities;
        [IfcEntityProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> RelatingPriorities { get { return relatingPriorities; } set { relatingPriorities = value; } }

        private IfcCollection<IfcInteger> relatedPriorities;
        [IfcEntityProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> RelatedPriorities { get { return relatedPriorities; } set { relatedPriorities = value; } }

        private IfcConnectionTypeEnum? relatedConnectionType;
        [IfcEntityProperty]
        public IfcConnectionTypeEnum? RelatedConnectionType { get { return relatedConnectionType; } set { relatedConnectionType = value; } }

        private IfcConnectionTypeEnum? relatingConnectionType;
        [IfcEntityProperty]
        public IfcConnectionTypeEnum? RelatingConnectionType { get { return relatingConnectionType; } set { relatingConnectionType = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // Each item contributes its own estimate, followed by three for each gap between
            // items: three items estimating 10 each add 30 + 2 * 3 = 36.
            if (RelatingPriorities != null) {
                foreach (IfcInteger item in RelatingPriorities) {
                    total += item.EstimateMaxSize();
                }

                // Count - 1 is computed as int; for an empty collection it is clamped to 0
                // before the uint cast.
                total += (uint)(Math.Max(RelatingPriorities.Count - 1, 0) * 3);
            } else {
                // A null list counts one, while an empty list adds nothing at all.
                total += 1;
            }

            // Same sizing as the relating priorities, with the same clamp on an empty list.
            if (RelatedPriorities != null) {
                foreach (IfcInteger item in RelatedPriorities) {
                    total += item.EstimateMaxSize();
                }

                total += (uint)(Math.Max(RelatedPriorities.Count - 1, 0) * 3);
            } else {
                total += 1;
            }

            // A set type adds the length of its enum member name plus two, so a 6-character name
            // adds 8; a null type adds one.
            if (RelatedConnectionType != null) {
                total += (uint)(Enum.GetName(typeof(IfcConnectionTypeEnum), RelatedConnectionType).Length + 2);
            } else {
                total += 1;
            }

            // The relating side follows the same rule. With both lists null and both types null,
            // the result is 200 + 1 + 1 + 1 + 1 = 204.
            if (RelatingConnectionType != null) {
                total += (uint)(Enum.GetName(typeof(IfcConnectionTypeEnum), RelatingConnectionType).Length + 2);
            } else {
                total += 1;
            }

            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
