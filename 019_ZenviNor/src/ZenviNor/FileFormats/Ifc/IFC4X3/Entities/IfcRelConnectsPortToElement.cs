/*
 * Models a link from one port to an element. EstimateMaxSize returns a non-null GetOverrideSize
 * value unchanged, otherwise a fixed 200 plus the estimates of whichever of the port and element
 * are set.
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
    public class IfcRelConnectsPortToElement : IfcRelConnects
    {
        #region Properties
        
        private IfcPort relatingPort;
        [IfcEntityProperty]
        public IfcPort RelatingPort { get { return relatingPort; } set { relatingPort = value; } }

        private IfcElement relatedElement;
        [IfcEntityProperty]
        public IfcElement RelatedElement { get { return relatedElement; } set { relatedElement = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // A null port or element adds nothing, so a port estimating 90 with no element gives
            // 290.
            if (RelatingPort != null) total += RelatingPort.EstimateMaxSize();
            if (RelatedElement != null) total += RelatedElement.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
