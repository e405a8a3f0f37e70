using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities

    /// <summary>
    /// <para>The&#160;IfcDocumentElectronicFormat is a formal specification of a electronic (file) format applied for representation of rendition of content persistence. IfcDocumentElectronicFormat maybe specified for external documents or for documents modelled in IFC.</para>
    /// </summary>
    /// <dependencies>
    /// <para><b>in schema:</b> ExternalReferenceResource ;</para>
    /// </dependencies>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDocumentElectronicFormat2X3 : IfcEntityBase
    {
        #region Constructors

        #endregion

        #region Attributes

        private IfcLabel2X3 fileExtension;
        /// <summary>
        /// <para>The file extension of electronic document.</para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 FileExtension { get { return this.fileExtension; } set { this.fileExtension = value; } }
        private IfcLabel2X3 mimeContentType;
        /// <summary>
        /// <para>The electronic document mime type.</para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 MimeContentType { get { return this.mimeContentType; } set { this.mimeContentType = value; } }
        private IfcLabel2X3 mimeSubtype;
        /// <summary>
        /// <para>The electronic document mime subtype.</para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 MimeSubtype { get { return this.mimeSubtype; } set { this.mimeSubtype = value; } }

        #endregion

        #region Methods

        #endregion
    }
    #endregion
}
