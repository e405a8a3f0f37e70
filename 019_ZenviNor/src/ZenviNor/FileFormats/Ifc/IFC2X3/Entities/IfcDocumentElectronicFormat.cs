namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IfcMeasureResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC2X3.PropertyAndMaterialResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using MessagePack;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDocumentElectronicFormat : IfcEntityBase
    {

        private IfcLabel fileExtension = default;

        [zkb]
        public IfcLabel FileExtension
        {
            get
            {
                return this.fileExtension;
            }

            set
            {
                fileExtension = value;
            }
        }

        private IfcLabel mimeContentType = default;

        [zkb]
        public IfcLabel MimeContentType
        {
            get
            {
                return this.mimeContentType;
            }

            set
            {
                mimeContentType = value;
            }
        }

        private IfcLabel mimeSubtype = default;

        [zkb]
        public IfcLabel MimeSubtype
        {
            get
            {
                return this.mimeSubtype;
            }

            set
            {
                mimeSubtype = value;
            }
        }
    }
}
