using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyDependencyRelationship : IfcEntityBase
    {
        private IfcProperty DependingProperty_;
        private IfcProperty DependantProperty_;
        private IfcLabel Name_;
        private IfcText Description_;
        private IfcText Expression_;

        [zkb]
        public IfcProperty DependingProperty
        {
            get
            {
                return this.DependingProperty_;
            }
            set
            {
                this.DependingProperty_ = value;
            }
        }

        [zkb]
        public IfcProperty DependantProperty
        {
            get
            {
                return this.DependantProperty_;
            }
            set
            {
                this.DependantProperty_ = value;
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

        [zkb]
        public IfcText Expression
        {
            get
            {
                return this.Expression_;
            }
            set
            {
                this.Expression_ = value;
            }
        }
    }
}
