namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelConnectsPathElements4 : IfcRelConnectsElements4
    {
        private IfcCollection<IfcInteger4> mRelatingPriorities;

        private IfcCollection<IfcInteger4> mRelatedPriorities;

        private IfcConnectionTypeEnum4? mRelatedConnectionType;

        private IfcConnectionTypeEnum4? mRelatingConnectionType;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcInteger4))]
        public IfcCollection<IfcInteger4> RelatingPriorities
        {
            get
            {
                return this.mRelatingPriorities;
            }
 
            set
            {
                this.mRelatingPriorities = value;
            }
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcInteger4))]
        public IfcCollection<IfcInteger4> RelatedPriorities
        {
            get
            {
                return this.mRelatedPriorities;
            }
 
            set
            {
                this.mRelatedPriorities = value;
            }
        }

        [EntityAttribute]
        public IfcConnectionTypeEnum4? RelatedConnectionType
        {
            get
            {
                return this.mRelatedConnectionType;
            }
 
            set
            {
                this.mRelatedConnectionType = value;
            }
        }

        [EntityAttribute]
        public IfcConnectionTypeEnum4? RelatingConnectionType
        {
            get
            {
                return this.mRelatingConnectionType;
            }
 
            set
            {
                this.mRelatingConnectionType = value;
            }
        }
    }
}
