namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Represents options for full text search index synchronization process.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SynchronizeOptions
    {
        private bool isAsync;

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizeOptions"/> class.
        /// </summary>
        public SynchronizeOptions()
        {
            this.IsAsync = false;
        }

        /// <summary>
        /// Reads a single bool, which matches the one field WriteTo writes.
        /// </summary>
        internal SynchronizeOptions(System.IO.Stream stream)
        {
            this.IsAsync = BinarySerializer.ReadBool(stream);
        }

        /// <summary>
        /// Gets or sets a value indicating whether synchronization process should be performed asynchronously.
        /// </summary>
        public bool IsAsync
        {
            get { return this.isAsync; }
            set { this.isAsync = value; }
        }

        /// <summary>
        /// The whole format is one bool. Any field added to this class must be written here and
        /// read back in the same order in the stream constructor.
        /// </summary>
        internal void WriteTo(System.IO.Stream stream)
        {
            BinarySerializer.Write(this.IsAsync, stream);
        }
    }
}
