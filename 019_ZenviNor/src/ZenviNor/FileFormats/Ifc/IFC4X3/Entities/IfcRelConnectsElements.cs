/*
 * Models a connection between a relating element and a related element, with optional connection
 * geometry. IfcRelConnectsPathElements and IfcRelConnectsWithRealizingElements derive from this
 * class. EstimateMaxSize returns a non-null GetOverrideSize value unchanged. Otherwise it adds to
 * a fixed 200 the estimates of whichever of the three attributes are set.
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
    public class IfcRelConnectsElements : IfcRelConnects
    {
        #region Properties
        
        private IfcConnectionGeometry connectionGeometry;
        [IfcEntityProperty]
        public IfcConnectionGeometry ConnectionGeometry { get { return connectionGeometry; } set { connectionGeometry = value; } }

        private IfcElement relatingElement;
        [IfcEntityProperty]
        public IfcElement RelatingElement { get { return relatingElement; } set { relatingElement = value; } }

        private IfcElement relatedElement;
        [IfcEntityProperty]
        public IfcElement RelatedElement { get { return relatedElement; } set { relatedElement = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            // Null attributes add nothing: with no geometry and two elements estimating 60 and 40,
            // the result is 300.
            total = 200;
            if (ConnectionGeometry != null) total += ConnectionGeometry.EstimateMaxSize();
            if (RelatingElement != null) total += RelatingElement.EstimateMaxSize();
            if (RelatedElement != null) total += RelatedElement.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
