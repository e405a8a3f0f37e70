using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.Sources;
using Newtonsoft.Json;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The base class for image header object with different extensions.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EmfMetafileHeader : EmfRecord
    {
        /// <summary>
        /// With opt-in serialization, only fields marked like this reach JSON. A new field without
        /// the attribute is left out without any warning.
        /// </summary>
        [JsonProperty]
        private EmfHeaderObject emfHeader;
        /// <summary>
        /// Includes the record type, size and bounds. It is stored beside EmfHeader rather than
        /// derived from it, so editing EmfHeader does not change these bytes.
        /// </summary>
        [JsonProperty]
        private byte[] emfHeaderRecordBuffer;
        [JsonProperty]
        private byte[] emfDescriptionBuffer;
        /// <summary>
        /// May be empty, since the description is optional. It is kept separately from
        /// EmfDescriptionBuffer, and nothing keeps the two in step.
        /// </summary>
        [JsonProperty]
        private string emfDescription;

        /// <summary>
        /// Base image header object copying constructor.
        /// </summary>
        /// <param name="header">The header.</param>
        public EmfMetafileHeader(EmfMetafileHeader header)
            : base(header)
        {
            // The header must not be null. The arrays below are assigned by reference, so both
            // instances share the same bytes, and editing one shows in the other.
            EmfDescription = header.EmfDescription;
            EmfDescriptionBuffer = header.EmfDescriptionBuffer;
            EmfHeader = header.EmfHeader;
            EmfHeaderRecordBuffer = header.EmfHeaderRecordBuffer;
        }

        /// <summary>
        /// Gets image header record object.
        /// </summary>
        /// <remarks>The image header record object.</remarks>
        public EmfHeaderObject EmfHeader
        {
            get
            {
                return this.emfHeader;
            }
            set
            {
                this.emfHeader = value;
            }
        }

        /// <summary>
        /// Gets EMF header raw bytes.
        /// </summary>
        ///  <remarks>The raw bytes includes common record type, size and bounds fields. This field should be used for bitmap export.</remarks>
        public byte[] EmfHeaderRecordBuffer
        {
            get
            {
                return this.emfHeaderRecordBuffer;
            }
            set
            {
                this.emfHeaderRecordBuffer = value;
            }
        }

        /// <summary>
        /// Gets bitmap header description raw bytes.
        /// </summary>
        /// <remarks>The raw bytes of the metafile header description section.</remarks>
        public byte[] EmfDescriptionBuffer
        {
            get
            {
                return this.emfDescriptionBuffer;
            }
            set
            {
                this.emfDescriptionBuffer = value;
            }
        }

        /// <summary>
        /// Gets the emf description.
        /// </summary>
        /// <remarks>The EMF header record's description string. The strings are optional, and thus can be empty string.</remarks>
        public string EmfDescription
        {
            get
            {
                return this.emfDescription;
            }
            set
            {
                this.emfDescription = value;
            }
        }
    }
}
