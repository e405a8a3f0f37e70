using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyEnumeration : IfcEntityBase
    {
        private IfcLabel Name_;
        private IfcCollection<IfcValue> EnumerationValues_;
        private IfcUnit Unit_;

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
        [yzj(fsyq = typeof(IfcValue))]
        public IfcCollection<IfcValue> EnumerationValues
        {
            get
            {
                return this.EnumerationValues_;
            }
            set
            {
                this.EnumerationValues_ = value;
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
