using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyConstraintRelationship : IfcEntityBase
    {
        private IfcConstraint RelatingConstraint_;
        private IfcCollection<IfcProperty> RelatedProperties_;
        private IfcLabel Name_;
        private IfcText Description_;

        [zkb]
        public IfcConstraint RelatingConstraint
        {
            get
            {
                return this.RelatingConstraint_;
            }
            set
            {
                this.RelatingConstraint_ = value;
            }
        }

        [zkb]
        [yzj(fsyq = typeof(IfcProperty))]
        public IfcCollection<IfcProperty> RelatedProperties
        {
            get
            {
                return this.RelatedProperties_;
            }
            set
            {
                this.RelatedProperties_ = value;
            }
        }

        [zkb]
        public IfcLabel Name
        {
            get
            {
                return this.Name_;
            }
            set
            {
                this.Name_ = value;
            }
        }

        [zkb]
        public IfcText Description
        {
            get
            {
                return this.Description_;
            }
            set
            {
                this.Description_ = value;
            }
        }
    }
}
