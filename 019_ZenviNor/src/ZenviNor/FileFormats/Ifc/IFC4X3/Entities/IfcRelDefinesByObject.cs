/*
 * Models an object that defines a list of related objects. EstimateMaxSize returns a non-null
 * GetOverrideSize value unchanged. Otherwise it adds to a fixed 200 each related object's
 * estimate, three for each gap between them, and the relating object's estimate.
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
    public class IfcRelDefinesByObject : IfcRelDefines
    {
        #region Properties
        
        private IfcCollection<IfcObject> relatedObjects;
        [IfcEntityProperty]
        [IfcCollectionItemType(ItemType = typeof(IfcObject))]
        public IfcCollection<IfcObject> RelatedObjects { get { return relatedObjects; } set { relatedObjects = value; } }

        private IfcObject relatingObject;
        [IfcEntityProperty]
        public IfcObject RelatingObject { get { return relatingObject; } set { relatingObject = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // A null list adds one; an empty list adds no separators.
            if (RelatedObjects != null) {
                // Three objects estimating 30 each add 90 + 2 * 3 = 96.
                foreach (IfcObject item in RelatedObjects) {
                    total += item.EstimateMaxSize();
                }

                // The Count check skips the separator term for an empty list, where Count - 1
                // would be -1.
                if (RelatedObjects.Count > 0) total += (uint)((RelatedObjects.Count - 1) * 3);
            } else {
                total += 1;
            }

            // A null relating object adds nothing to the total.
            if (RelatingObject != null) total += RelatingObject.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
