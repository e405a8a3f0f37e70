namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures
{
    /// <summary>
    /// Represents OSType Name item.
    /// </summary>
    public sealed class NameStructure : OSTypeStructure
    {
        #region Constants

        /// <summary>
        /// The structure key.
        /// </summary>
        public const int StructureKey = 0x6E616D65; // name

        #endregion

        #region Fields

        private string _value;
        private string _alternateName;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NameStructure(ClassID keyName) : base(keyName)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public override int Key => StructureKey;

        /// <summary>
        /// Gets the length of the current structure in bytes.
        /// </summary>
        public override int Length
        {
            get
            {
                // Both strings count two bytes per char. A null Value or alternate name makes this
                // getter throw. Any change to the fields in SaveData must be mirrored here.
                return GetHeaderLength() + 4 + GetAlternateName().Length * 2 + 4 + 4 + 4 + 2 * Value.Length;
            }
        }

        internal string GetAlternateName()
        {
            return _alternateName;
        }

        internal void SetAlternateName(string b)
        {
            _alternateName = b;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the data to stream.
        /// </summary>
        protected override void SaveData(StreamContainer streamContainer)
        {
            streamContainer.Write(ByteReader.GetInt32Bytes(StructureKey));

            // Field order is: key, alternate name, a 4-byte zero, key again, value. Length assumes
            // exactly this sequence.
            TextEncodingHolder2.agqd(streamContainer, GetAlternateName());

            // Always zero; the value follows it.
            streamContainer.Write(ByteReader.GetInt32Bytes(0));

            // value
            streamContainer.Write(ByteReader.GetInt32Bytes(StructureKey));
            TextEncodingHolder2.agqd(streamContainer, Value);
        }

        #endregion
    }
}
