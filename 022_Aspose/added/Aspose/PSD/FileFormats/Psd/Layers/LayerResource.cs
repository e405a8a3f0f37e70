namespace Aspose.PSD.FileFormats.Psd.Layers
{
    /// <summary>
    /// The base of the additional layer information blocks: signature "8BIM", the four-byte key, the data length, then
    /// the data that each resource writes itself.
    /// </summary>
    public abstract class LayerResource
    {
        /// <summary>
        /// The "8BIM" signature.
        /// </summary>
        internal const int ResourceSignature = 0x3842494D;

        private readonly int key;
        private readonly int psdVersion;

        protected LayerResource(int key, int psdVersion)
        {
            this.key = key;
            this.psdVersion = psdVersion;
        }

        /// <summary>
        /// Gets the four-byte key of the resource.
        /// </summary>
        public int Key
        {
            get { return this.key; }
        }

        /// <summary>
        /// Gets the lowest version of the format that holds the resource.
        /// </summary>
        public virtual int PsdVersion
        {
            get { return this.psdVersion; }
        }

        /// <summary>
        /// Gets the length of the resource data, without the header.
        /// </summary>
        public abstract int Length { get; }

        /// <summary>
        /// Writes the header and the data of the resource.
        /// </summary>
        public abstract void Save(StreamContainer streamContainer, int psdVersion);

        /// <summary>
        /// Gets the length of the header: signature, key and data length.
        /// </summary>
        public int GetHeaderSize(int psdVersion)
        {
            return 12;
        }

        /// <summary>
        /// Writes the header: signature, key and data length, big-endian.
        /// </summary>
        protected void SaveResourceHeader(StreamContainer streamContainer)
        {
            WriteInt32(streamContainer, ResourceSignature);
            WriteInt32(streamContainer, this.key);
            WriteInt32(streamContainer, this.Length);
        }

        private static void WriteInt32(StreamContainer streamContainer, int value)
        {
            streamContainer.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }
    }
}
