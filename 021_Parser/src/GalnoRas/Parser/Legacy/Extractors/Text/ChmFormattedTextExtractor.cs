namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using GalnoRas.Parser.Legacy.Formatters;
    using GalnoRas.Parser.Legacy.Formatters.Plain;

#pragma warning disable 618

    /// <summary>
    /// Formatted CHM text extractor
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ChmFormattedTextExtractor : TextExtractor, IPageTextExtractor, ITextExtractorWithFormatter
    {
        /// <summary>
        /// The set of sheets
        /// </summary>
        private readonly IList<TableOfContentsItem> tableOfContents;

        /// <summary>
        /// CHM reader
        /// </summary>
        private ChmReader chmReader;

        /// <summary>
        /// The index of the current topic in the table of contents
        /// </summary>
        private int currentTopicIndex;

        /// <summary>
        /// Text reader for the current topic
        /// </summary>
        private TextReader currentTopicTextReader;

        /// <summary>
        /// Document formatter
        /// </summary>
        private DocumentFormatter documentFormatter;

        /// <summary>
        /// The page offset
        /// </summary>
        private int pageOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChmFormattedTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">Stream of the document to process</param>
        public ChmFormattedTextExtractor(Stream stream)
            : base(stream, null)
        {
            this.GetProperties()[DocumentPropertyNames.TableOfContents] = this.GetProperties()[DocumentPropertyNames.Enabled];

            this.chmReader = new ChmReader(stream);
            // The table of contents is read once, while the extractor is being created, and
            // exposed read-only.
            this.tableOfContents = new ReadOnlyCollection<TableOfContentsItem>(this.chmReader.RetrieveTableOfContents(this));
            this.currentTopicIndex = 0;
            this.pageOffset = 0;
        }

        /// <summary>
        /// Gets the number of pages in document
        /// </summary>
        public int PageCount => this.chmReader.Topics.Count;

        /// <summary>
        /// Gets the table of contents
        /// </summary>
        public IList<TableOfContentsItem> TableOfContents => this.tableOfContents;

        /// <summary>
        /// Gets or sets the document formatter
        /// </summary>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                if (this.documentFormatter == null)
                {
                    this.documentFormatter = new PlainDocumentFormatter();
                }

                return this.documentFormatter;
            }

            set
            {
                // Null falls back to the plain formatter. Reset follows because lines already
                // produced used the old formatter.
                this.documentFormatter = value ?? new PlainDocumentFormatter();
                this.Reset();
            }
        }

        /// <summary>
        /// Extracts content of the page
        /// </summary>
        /// <param name="pageIndex">The page index</param>
        /// <returns>The page content</returns>
        public string ExtractPage(int pageIndex)
        {
            this.GetProperties().Increment(DocumentPropertyNames.TableOfContents, 1);

            if (!ExtractUtil.IsValidIndex(this.Stream, pageIndex))
            {
                throw new GalnoRasParserException(DocumentConstants.PageIndexOutOfBounds);
            }

            // The topic stream is disposed after each page; the formatter continues from the
            // shared line offset.
            using (Stream stream = this.chmReader.GetTopicStream(this.chmReader.Topics[pageIndex]))
            {
                var extractor = new WordsFormattedTextExtractor(stream, null, this.pageOffset);
                extractor.DocumentFormatter = this.DocumentFormatter;
                string result = extractor.ExtractAll();
                // The offset keeps growing with every page extracted, including random access;
                // only Reset sets it back to 0.
                this.pageOffset = this.pageOffset + extractor.LineOffset;

                return result;
            }
        }

        /// <summary>
        /// Restores the position and internal state of the parser
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.pageOffset = 0;
            // Changing the topic also disposes the current reader, so reading restarts from the
            // first topic.
            this.ChangeTopic(0);
        }

        /// <summary>
        /// Releases all resources used by this object
        /// </summary>
        /// <param name="disposing">Determines whether to dispose the object</param>
        protected override void Dispose(bool disposing)
        {
            // The base class is released first; the CHM reader and the topic reader are disposed
            // after it.
            base.Dispose(disposing);

            if (this.chmReader != null)
            {
                this.chmReader.Dispose();
                this.chmReader = null;
            }

            if (this.currentTopicTextReader != null)
            {
                this.currentTopicTextReader.Dispose();
                this.currentTopicTextReader = null;
            }
        }

        /// <summary>
        /// Prepares the next line for extracting from the stream until it has the lines.
        /// </summary>
        protected override string PrepareLine()
        {
            string line = null;

            do
            {
                // Runs through the topics in order; an empty topic is skipped by moving to the
                // next one.
                line = this.GetCurrentTopicTextReader().ReadLine();
                if (line != null)
                {
                    break;
                }
            }
            while (this.OnNextTopic());

            return line;
        }

        /// <summary>
        /// Switches to next topic
        /// </summary>
        /// <returns>
        /// True is returned if there is next topic exist
        /// </returns>
        private bool OnNextTopic()
        {
            int nextTopicIndex = this.currentTopicIndex + 1;
            // Stops after the last topic, which ends line reading with null.
            if (nextTopicIndex < this.PageCount)
            {
                this.ChangeTopic(nextTopicIndex);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Changes the current topic
        /// </summary>
        /// <param name="newTopicIndex">New topic index</param>
        private void ChangeTopic(int newTopicIndex)
        {
            this.currentTopicIndex = newTopicIndex;
            if (this.currentTopicTextReader != null)
            {
                this.currentTopicTextReader.Dispose();
                this.currentTopicTextReader = null;
            }
        }

        /// <summary>
        /// Gets the current topic reader
        /// </summary>
        /// <returns></returns>
        private TextReader GetCurrentTopicTextReader()
        {
            if (this.currentTopicTextReader == null)
            {
                this.currentTopicTextReader = this.CreateCurrentTopicTextReader(this.currentTopicIndex);
            }

            return this.currentTopicTextReader;
        }

        /// <summary>
        /// Creates reader with the with specified topic
        /// </summary>
        /// <param name="index">The topic index for read from</param>
        /// <returns>The new reader with speceified topic</returns>
        private TextReader CreateCurrentTopicTextReader(int index)
        {
            // Each topic is extracted in full through ExtractPage, so the shared line offset grows
            // as lines are read.
            return new StringReader(this.ExtractPage(index));
        }
    }
}
