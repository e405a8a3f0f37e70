namespace GalnoRas.Parser.Extractors.Text
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Net.Mime;
    using GalnoRas.Parser.Containers;
    using GalnoRas.Parser.Containers.Container;
    /// <summary>
    /// Represents the base text extractor for email containers - <c>Microsoft Outlook Item Files</c> (MSG) or 
    /// <c>Standard Internet Message format</c> (EML) text extractor.
    /// </summary>
    public abstract class EmailTextExtractorBase : TextExtractor, IContainer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmailTextExtractorBase"/> class.
        /// </summary>
        /// <param name="stream">The email stream.</param>
        /// <param name="loadOptions">The load options.</param>
        protected EmailTextExtractorBase(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            // The loader is created from the same stream and options that are passed to the base
            // class.
            this.containerLoader = new ContainerLoader(stream, loadOptions);         
        }

        /// <summary>
        /// Owned by this extractor. It is disposed and set to null in Dispose, so Entities and
        /// other members cannot be used after disposal.
        /// </summary>
        private ContainerLoader containerLoader;
        private TextReader reader;

        /// <summary>
        /// Gets the count of attachment in this MSG file.
        /// </summary>
        public int AttachmentCount
        {
            // Counts every entity the container loader exposes. The same list backs GetStream and
            // GetContentType indexes.
            get { return this.containerLoader.Entities.Count; }
        }

        /// <summary>
        /// Gets all the items contained in the container.
        /// </summary>
        public ReadOnlyCollection<Entity> Entities
        {
            get { return this.containerLoader.Entities; }
        }

        /// <summary>
        /// The reader is created on first use by the derived class's CreateTextReader and kept
        /// until Reset or Dispose.
        /// </summary>
        internal TextReader GetReader()
        {
            if (this.reader == null)
            {
                this.reader = this.CreateTextReader();
            }

            return this.reader;
        }

        internal void SetReader(TextReader value)
        {
            if (this.reader != null)
            {
                this.reader.Dispose();
            }

            this.reader = value;
        }

        internal ContainerLoader GetContainerLoader()
        {
            return this.containerLoader;
        }

        /// <summary>
        /// Opens the file that contained in the current MSG file and get the stream.
        /// </summary>
        /// <param name="entity">The entity returned from MSG file.</param>
        /// <returns>Returns the stream of the file.</returns>
        public Stream OpenEntityStream(Entity entity)
        {
            return this.containerLoader.OpenEntityStream(entity);
        }

        /// <summary>
        /// Gets the content type of the attachment.
        /// </summary>
        /// <param name="attachment">The index of the attachment.</param>
        /// <returns>Returns the content type of the attachment.</returns>
        public ContentType GetContentType(int attachment)
        {
            // Name is always set. MediaType is only overwritten when the entity has a non-empty
            // one, otherwise the ContentType default remains. An index outside
            // 0..AttachmentCount-1 throws from the collection.
            var contentType = new ContentType();
            contentType.Name = this.containerLoader.Entities[attachment].Name;
            if (!String.IsNullOrEmpty(this.containerLoader.Entities[attachment].MediaType))
            {
                contentType.MediaType = this.containerLoader.Entities[attachment].MediaType;
            }
            
            return contentType;
        }

        /// <summary>
        /// Gets the stream from this MSG file by specifying index of attachment.
        /// </summary>
        /// <param name="attachment">The attachment.</param>
        /// <returns>The stream from the specified attachment.</returns>
        public Stream GetStream(int attachment)
        {
            return this.OpenEntityStream(this.Entities[attachment]);
        }

        /// <summary>
        /// Reset text extractor to initial state.
        /// </summary>
        public override void Reset()
        {
            // Dropping the reader means the next PrepareLine builds a new one and reads from the
            // first line.
            this.SetReader(null);
        }

        /// <summary>
        /// Prepares the next document line to extract.
        /// </summary>
        protected override string PrepareLine()
        {
            return this.GetReader().ReadLine();
        }

        /// <summary>
        /// Called when document resources are disposed.
        /// </summary>
        /// <param name="disposing"><c>true</c> if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // The container loader and reader are released after base disposal and set to null, so
            // a repeated Dispose call skips them.
            base.Dispose(disposing);
            if (this.containerLoader != null)
            {
                this.containerLoader.Dispose();
                this.containerLoader = null;
            }

            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }
        }

        internal abstract TextReader CreateTextReader();        
    }
}
