namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// The base of the descriptor items: the key name, then the item's four-byte type key and data.
    /// </summary>
    public abstract class OSTypeStructure
    {
        private readonly ClassID keyName;

        protected OSTypeStructure(ClassID keyName)
        {
            this.keyName = keyName;
        }

        /// <summary>
        /// Gets the key name.
        /// </summary>
        public ClassID KeyName
        {
            get { return this.keyName; }
        }

        /// <summary>
        /// Gets the type key of the item.
        /// </summary>
        public abstract int Key { get; }

        /// <summary>
        /// Gets the length in bytes, with the key name.
        /// </summary>
        public abstract int Length { get; }

        /// <summary>
        /// Writes the key name and the data.
        /// </summary>
        public void Save(StreamContainer streamContainer)
        {
            this.keyName.Save(streamContainer);
            this.SaveData(streamContainer);
        }

        /// <summary>
        /// Writes the data alone, as list items are written.
        /// </summary>
        public void SaveWithoutKeyName(StreamContainer streamContainer)
        {
            this.SaveData(streamContainer);
        }

        /// <summary>
        /// Gets the length of the key name and the type key.
        /// </summary>
        protected int GetHeaderLength()
        {
            return this.keyName.Length + 4;
        }

        protected abstract void SaveData(StreamContainer streamContainer);
    }
}
