namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcActionRequest4X3 : IfcControl4X3
    {
        private IfcActionRequestTypeEnum4X3? predefinedType;

        private IfcLabel4X3 status;

        private IfcText4X3 longDescription;

        [EntityAttribute]
        public IfcActionRequestTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }

            set
            {
                this.predefinedType = value;
            }
        }

        [EntityAttribute]
        public IfcLabel4X3 Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
            }
        }

        [EntityAttribute]
        public IfcText4X3 LongDescription
        {
            get
            {
                return this.longDescription;
            }

            set
            {
                this.longDescription = value;
            }
        }
    }
}
