/*
 * Holds the EMF header record: a header object, the raw header bytes, the description bytes and
 * the decoded description string. Its copy constructor is what the extension header classes chain
 * through when a plain header is promoted into one of them.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    [Configuration(FormatKind.Fields)]
    public class EmfMetafileHeader : EmfRecord
    {
        [Serialized]
        private EmfHeaderObject emfHeader;

        [Serialized]
        private byte[] emfHeaderRecordBuffer;

        [Serialized]
        private byte[] emfDescriptionBuffer;

        [Serialized]
        private string emfDescription;

        public EmfMetafileHeader(EmfRecord record) : base(record)
        {
        }
        
        [DefaultConstructor]
        public EmfMetafileHeader() : base(EmfRecordType.EMR_HEADER)
        {
        }

        /// <summary>
        /// The copy is made by assignment, so the two byte arrays end up shared with the source
        /// header. Changing an element through either header shows up in both. The string cannot
        /// change, so sharing it has no such effect.
        /// </summary>
        public EmfMetafileHeader(EmfMetafileHeader header) : base(header)
        {
            this.EmfDescription = header.EmfDescription;
            this.EmfDescriptionBuffer = header.EmfDescriptionBuffer;
            this.EmfHeader = header.EmfHeader;
            this.EmfHeaderRecordBuffer = header.EmfHeaderRecordBuffer;
        }
        
        public EmfHeaderObject EmfHeader
        {
            get { return this.emfHeader; }
            set { this.emfHeader = value; }
        }

        public byte[] EmfHeaderRecordBuffer
        {
            get { return this.emfHeaderRecordBuffer; }
            set { this.emfHeaderRecordBuffer = value; }
        }

        public byte[] EmfDescriptionBuffer
        {
            get { return this.emfDescriptionBuffer; }
            set { this.emfDescriptionBuffer = value; }
        }

        public string EmfDescription
        {
            get { return this.emfDescription; }
            set { this.emfDescription = value; }
        }
    }
}
