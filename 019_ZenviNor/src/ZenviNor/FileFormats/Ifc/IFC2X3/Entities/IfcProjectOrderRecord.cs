using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProjectOrderRecord : IfcControl
    {
        private IfcCollection<IfcRelAssignsToProjectOrder> Records_;
        private IfcProjectOrderRecordTypeEnum? PredefinedType_;

        [zkb]
        [yzj(fsyq = typeof(IfcRelAssignsToProjectOrder))]
        public IfcCollection<IfcRelAssignsToProjectOrder> Records
        {
            get
            {
                return this.Records_;
            }
            set
            {
                this.Records_ = value;
            }
        }

        [zkb]
        public IfcProjectOrderRecordTypeEnum? PredefinedType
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
    }
}
