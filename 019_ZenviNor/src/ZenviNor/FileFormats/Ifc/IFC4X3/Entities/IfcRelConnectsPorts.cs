/*
 * Models a connection between two ports, with an optional realizing element. EstimateMaxSize
 * returns a non-null GetOverrideSize value unchanged. Otherwise it adds to a fixed 200 the
 * estimates of whichever of the two ports and the element are set.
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
    public class IfcRelConnectsPorts : IfcRelConnects
    {
        #region Properties
        
        private IfcPort relatingPort;
        [IfcEntityProperty]
        public IfcPort RelatingPort { get { return relatingPort; } set { relatingPort = value; } }

        private IfcPort relatedPort;
        [IfcEntityProperty]
        public IfcPort RelatedPort { get { return relatedPort; } set { relatedPort = value; } }

        private IfcElement realizingElement;
        [IfcEntityProperty]
        public IfcElement RealizingElement { get { return realizingElement; } set { realizingElement = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // Each null attribute is skipped, so two ports estimating 70 each and no realizing
            // element give 200 + 70 + 70 = 340.
            if (RelatingPort != null) total += RelatingPort.EstimateMaxSize();
            if (RelatedPort != null) total += RelatedPort.EstimateMaxSize();
            if (RealizingElement != null) total += RealizingElement.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
