/*
 * Keeps a path string and the raw byte payload written for it, rebuilding the payload lazily.
 * Setting Path marks the payload dirty, and Length and SaveData both call EnsurePayloadPrepared
 * first, so the bytes are regenerated only when the path has changed since the last build. The
 * rebuilt payload is a "txtu" signature, two little-endian Int32 lengths and the UTF-16 text.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures
{
    using System;
    using System.Text;

    /// <summary>
    /// Represents OSType TEXT item.
    /// </summary>
    public sealed class PathStructure : OSTypeStructure
    {
        #region Constants

        /// <summary>
        /// The structure key.
        /// </summary>
        public const int StructureKey = 0x50746820; // Pth 

        #endregion

        #region Fields

        private string _path;
        private bool _isPayloadDirty;
        /// <summary>
        /// Stored only for the obsolete Prefix property; SaveData never reads it.
        /// </summary>
        private string _prefix;
        private byte[] _payload;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PathStructure(ClassID keyName) : base(keyName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathStructure"/> class.
        /// </summary>
        public PathStructure(ClassID keyName, string path) : base(keyName)
        {
            _path = path;
            _isPayloadDirty = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the key.
        /// </summary>
        public override int Key => StructureKey;

        /// <summary>
        /// Gets or sets legacy Tx::TX twip-prefix data buffer.
        /// </summary>
        [System.Obsolete("Prefix is kept for compatibility and is ignored during save. PathStructure always writes the txtu payload signature when Path is changed.")]
        public string Prefix
        {
            get
            {
                return _prefix;
            }

            set
            {
                _prefix = value;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }

            set
            {
                // The comparison runs before null is replaced, so assigning the same value keeps
                // the existing payload and its dirty state.
                if (_path != value)
                {
                    _path = value ?? string.Empty;
                    _isPayloadDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets length of the current structure in bytes.
        /// </summary>
        public override int Length
        {
            get
            {
                // Reading Length may rebuild the payload as a side effect.
                return GetHeaderLength() + 4 + GetPayloadLength();
            }
        }

        internal byte[] GetPayload()
        {
            return _payload;
        }

        /// <summary>
        /// Replaces the buffer without clearing the dirty flag, so a pending path change still
        /// overwrites this data on the next Length or save.
        /// </summary>
        internal void SetPayload(byte[] data)
        {
            _payload = data;
        }

        internal int GetPayloadLength()
        {
            EnsurePayloadPrepared();
            // Returns zero when no payload has been set or built.
            return GetPayload()?.Length ?? 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the data to stream.
        /// </summary>
        protected override void SaveData(StreamContainer streamContainer)
        {
            streamContainer.Write(ByteReader.GetInt32Bytes(StructureKey));
            EnsurePayloadPrepared();

            // The length prefix is taken after preparation, so it matches the bytes written next.
            int length = GetPayloadLength();
            streamContainer.Write(ByteReader.GetInt32Bytes(length));
            if (GetPayload() != null)
            {
                streamContainer.Write(GetPayload());
            }
        }

        private void EnsurePayloadPrepared()
        {
            if (_isPayloadDirty)
            {
                PreparePayload();
            }
        }

        private void PreparePayload()
        {
            // A fixed suffix from the string table is appended to the path before encoding.
            string value = (Path ?? string.Empty) + StringTable.szd(1625613801);
            byte[] valueBytes = Encoding.Unicode.GetBytes(value);
            byte[] sourceData;

            // The second length field counts UTF-16 characters, not bytes. For a 5-character
            // value, valueBytes is 10, fieldLength is 5 and fullLength is 22.
            int fieldLength = value.Length;
            // Twelve bytes cover the four-byte signature and the two Int32 length fields.
            int fullLength = 12 + valueBytes.Length;
            sourceData = new byte[fullLength];

            sourceData[0] = 0x74; // 't'
            sourceData[1] = 0x78; // 'x'
            sourceData[2] = 0x74; // 't'
            sourceData[3] = 0x75; // 'u'

            WriteInt32(sourceData, 4, fullLength);
            WriteInt32(sourceData, 8, fieldLength);

            Buffer.BlockCopy(valueBytes, 0, sourceData, 12, valueBytes.Length);

            SetPayload(sourceData);
            _isPayloadDirty = false;
        }

        /// <summary>
        /// Writes least significant byte first, so 22 becomes 16, 0, 0, 0.
        /// </summary>
        private static void WriteInt32(byte[] target, int offset, int value)
        {
            target[offset] = (byte)value;
            target[offset + 1] = (byte)(value >> 8);
            target[offset + 2] = (byte)(value >> 16);
            target[offset + 3] = (byte)(value >> 24);
        }

        #endregion
    }
}
