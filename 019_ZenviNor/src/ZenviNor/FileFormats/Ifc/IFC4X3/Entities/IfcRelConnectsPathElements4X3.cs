using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelConnectsPathElements4X3 : IfcRelConnectsElements4X3
    {
        private IfcCollection<IfcInteger4X3> relatingPriorities;
        private IfcCollection<IfcInteger4X3> relatedPriorities;
        private IfcConnectionTypeEnum4X3? relatedConnectionType;
        private IfcConnectionTypeEnum4X3? relatingConnectionType;

        [TypeReference(TargetType = typeof(IfcInteger4X3))]
        [EntityAttribute]
        public IfcCollection<IfcInteger4X3> RelatingPriorities
        {
            get
            {
                return this.relatingPriorities;
            }
            set
            {
                this.relatingPriorities = value;
            }
        }

        [TypeReference(TargetType = typeof(IfcInteger4X3))]
        [EntityAttribute]
        public IfcCollection<IfcInteger4X3> RelatedPriorities
        {
            get
            {
                return this.relatedPriorities;
            }
            set
            {
                this.relatedPriorities = value;
            }
        }

        [EntityAttribute]
        public IfcConnectionTypeEnum4X3? RelatedConnectionType
        {
            get
            {
                return this.relatedConnectionType;
            }
            set
            {
                this.relatedConnectionType = value;
            }
        }

        [EntityAttribute]
        public IfcConnectionTypeEnum4X3? RelatingConnectionType
        {
            get
            {
                return this.relatingConnectionType;
            }
            set
            {
                this.relatingConnectionType = value;
            }
        }
    }
}
