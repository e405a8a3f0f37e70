/*
 * Models a link from a structural activity to the item it is assigned to, where that item is held
 * as a select value. EstimateMaxSize returns a non-null GetOverrideSize value unchanged. Otherwise
 * it returns a fixed 200 plus the estimates of whichever of the two attributes are set.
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
    public class IfcRelConnectsStructuralActivity : IfcRelConnects
    {
        #region Properties
        
        private IfcStructuralActivityAssignmentSelect relatingElement;
        [IfcEntityProperty]
        public IfcStructuralActivityAssignmentSelect RelatingElement { get { return relatingElement; } set { relatingElement = value; } }

        private IfcStructuralActivity relatedStructuralActivity;
        [IfcEntityProperty]
        public IfcStructuralActivity RelatedStructuralActivity { get { return relatedStructuralActivity; } set { relatedStructuralActivity = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // This select attribute is sized through its own EstimateMaxSize rather than through
            // an enum name as in the association classes, and a null value adds nothing.
            if (RelatingElement != null) total += RelatingElement.EstimateMaxSize();
            if (RelatedStructuralActivity != null) total += RelatedStructuralActivity.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
