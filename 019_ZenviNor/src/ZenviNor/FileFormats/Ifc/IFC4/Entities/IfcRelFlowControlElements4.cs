namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelFlowControlElements4 : IfcRelConnects4
    {
        private IfcCollection<IfcDistributionControlElement4> mRelatedControlElements;

        private IfcDistributionFlowElement4 mRelatingFlowElement;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcDistributionControlElement4))]
        public IfcCollection<IfcDistributionControlElement4> RelatedControlElements
        {
            get
            {
                return this.mRelatedControlElements;
            }
 
            set
            {
                this.mRelatedControlElements = value;
            }
        }

        [EntityAttribute]
        public IfcDistributionFlowElement4 RelatingFlowElement
        {
            get
            {
                return this.mRelatingFlowElement;
            }
 
            set
            {
                this.mRelatingFlowElement = value;
            }
        }
    }
}
