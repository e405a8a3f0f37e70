namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Reader;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Writer;
    using System.CodeDom.Compiler;

    /// <summary>
    /// IfcPermit
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPermit : IfcControl
    {
        private IfcPermitTypeEnum? predefinedType;
        private IfcLabel status;
        private IfcText longDescription;

        [IfcEntityMemberAttribute]
        public IfcPermitTypeEnum? PredefinedType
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

        [IfcEntityMemberAttribute]
        public IfcLabel Status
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

        [IfcEntityMemberAttribute]
        public IfcText LongDescription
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
