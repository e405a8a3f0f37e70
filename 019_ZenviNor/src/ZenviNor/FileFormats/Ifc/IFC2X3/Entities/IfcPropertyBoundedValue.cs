using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyBoundedValue : IfcSimpleProperty
    {
        private IfcValue UpperBoundValue_;
        private IfcValue LowerBoundValue_;
        private IfcUnit Unit_;

        [zkb]
        public IfcValue UpperBoundValue
        {
            get
            {
                return this.UpperBoundValue_;
            }
            set
            {
                this.UpperBoundValue_ = value;
            }
        }

        [zkb]
        public IfcValue LowerBoundValue
        {
            get
            {
                return this.LowerBoundValue_;
            }
            set
            {
                this.LowerBoundValue_ = value;
            }
        }

        [zkb]
        public IfcUnit Unit
        {
            get
            {
                return this.Unit_;
            }
            set
            {
                this.Unit_ = value;
            }
        }
    }
}
