using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyEnumeratedValue : IfcSimpleProperty
    {
        private IfcCollection<IfcValue> EnumerationValues_;
        private IfcPropertyEnumeration EnumerationReference_;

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
        public IfcPropertyEnumeration EnumerationReference
        {
            get
            {
                return this.EnumerationReference_;
            }
            set
            {
                this.EnumerationReference_ = value;
            }
        }
    }
}
