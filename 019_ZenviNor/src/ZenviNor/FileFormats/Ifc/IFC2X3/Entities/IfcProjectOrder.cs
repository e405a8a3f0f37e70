using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProjectOrder : IfcControl
    {
        private IfcIdentifier ID_;
        private IfcProjectOrderTypeEnum? PredefinedType_;
        private IfcLabel Status_;

        [zkb]
        public IfcIdentifier ID
        {
            get
            {
                return this.ID_;
            }
            set
            {
                this.ID_ = value;
            }
        }

        [zkb]
        public IfcProjectOrderTypeEnum? PredefinedType
        {
            get
            {
                return this.PredefinedType_;
            }
            set
            {
                this.PredefinedType_ = value;
            }
        }

        [zkb]
        public IfcLabel Status
        {
            get
            {
                return this.Status_;
            }
            set
            {
                this.Status_ = value;
            }
        }
    }
}
