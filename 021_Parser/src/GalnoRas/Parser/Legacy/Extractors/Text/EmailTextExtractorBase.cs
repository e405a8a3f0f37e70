using System;
using System.Collections.ObjectModel;
using System.IO;
using GalnoRas.Parser.Legacy.Containers;
using GalnoRas.Parser.Legacy.Containers.Container;
using GalnoRas.Parser.Legacy.Internal.Logging;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
#if (LEGACY)
    using GalnoRas.Parser;
#endif

    /// <summary>
    /// This class is a template of text extractor for Email.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class EmailTextExtractorBase : TextExtractor, IContainer
    {
        private MessageContainer messageContainer;

        private TextReader lineReader;

        /// <summary>
        /// Email template is aggregator of entity extracting text as a stream of lines.
        /// </summary>
        /// <param name="stream">Stream contains the email message in <c>.eml</c> format.</param>
        /// <param name="loadOptions">Defines loading options for the email message at hands.</param>
        protected EmailTextExtractorBase(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            this.messageContainer = new MessageContainer(stream, loadOptions);
        }

        /// <summary>
        /// Get attachment count.
        /// </summary>
        public int AttachmentCount
        {
            get
            {
                return this.messageContainer.Entities.Count;
            }
        }

        /// <summary>
        /// Gets or sets the text reader used by the extractor. Setting a new value disposes the previous reader.
        /// </summary>
        internal TextReader LineReader
        {
            get
            {
                if (lineReader == null)
                {
                    lineReader = CreateLineReader();
                }
                return lineReader;
            }
            set
            {
                if (lineReader != null)
                {
                    lineReader.Dispose();
                }
                lineReader = value;
            }
        }

        /// <summary>
        /// Factory method creates instance of the <see cref="TextReader"/>.
        /// </summary>
        /// <returns>Returns covariant result of <see cref="TextReader"/>.</returns>
        internal abstract TextReader CreateLineReader();

        /// <summary>
        /// This internal property allows access from the inherited classes.
        /// </summary>
        internal MessageContainer MessageContainer
        {
            get
            {
                return this.messageContainer;
            }
        }

        /// <summary>
        /// Entities are wrappers for attached files and other aggregated binary data. <see cref="Entity" />
        /// </summary>
        public ReadOnlyCollection<Entity> Entities
        {
            get
            {
                return this.messageContainer.Entities;
            }
        }

        /// <summary>
        /// Implements contract for entity extraction.
        /// </summary>
        /// <param name="entity">Specifies the target file within the containing entity.</param>
        /// <returns>Returns the reader of underlying entity stream. Caller method is responsible for disposing of the stream.</returns>
        public Stream OpenEntityStream(Entity entity)
        {
            Stream result = messageContainer.OpenEntityStream(entity);
            LogHelper.IncrementUsingApi(LogHelper.Classes.EmailTextExtractorBase, 1);
            LogHelper.LogToDisposeLater(result);
            return result;
        }

        /// <summary>
        /// Contract method.
        /// </summary>
        /// <param name="attachment">Index of the attachment.</param>
        /// <returns>Returns content type of the attachment.</returns>
        public System.Net.Mime.ContentType GetContentType(int attachment)
        {
            System.Net.Mime.ContentType contentType = new System.Net.Mime.ContentType();
            contentType.Name = messageContainer.Entities[attachment].Name;
            if(!string.IsNullOrEmpty(messageContainer.Entities[attachment].MediaType))
            {
                contentType.MediaType = messageContainer.Entities[attachment].MediaType;
            }
            return contentType;
        }

        /// <summary>
        /// Contract method.
        /// </summary>
        /// <param name="attachment">Index of the attachment.</param>
        /// <returns>Returns the stream of the attachment.</returns>
        public Stream GetStream(int attachment)
        {
            return OpenEntityStream(Entities[attachment]);
        }

        /// <summary>
        /// Resets the state of the extractor.
        /// </summary>
        public override void Reset()
        {
            LineReader = null;
        }

        /// <summary>
        /// Returns line read from the <see cref="LineReader"/>.
        /// </summary>
        protected override string PrepareLine()
        {
            return LineReader.ReadLine();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (messageContainer != null)
            {
                messageContainer.Dispose();
                messageContainer = null;
            }
            if (lineReader != null)
            {
                lineReader.Dispose();
                lineReader = null;
            }
        }
    }
}
