using System;
using System.Text;
using System.IO;
using GalnoRas.Parser.Util;
using GalnoRas.Parser.Notification;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Provides common text extraction capabilities.
    /// </summary>
    /// 
    /// <example>
    /// <h3>Opening a file and extracting text from it</h3>
    /// <code language="csharp">
    /// // Populates string with text extracted from a file stream
    /// string text = null;
    /// 
    /// using (var stream = new FileStream(&quot;Sample.pptx&quot;, FileMode.Open))
    /// {
    ///     using (SlidesTextExtractor extractor = new SlidesTextExtractor(stream, null))
    ///     {
    ///         text = extractor.ExtractAll();
    ///     }
    /// }
    /// </code>
    /// </example>
    public abstract class TextExtractor : IDisposable
    {
        /// <summary>
        /// Unlicensed output is capped at this many characters, counting newlines between lines.
        /// </summary>
        private const int TrialCharLimit = 1600;

        private readonly INotificationReceiver notificationReceiver;
        private readonly bool licensed;
        private int lines;
        private int textLength;
        private string mediaType;
        private Encoding encoding;
        private Stream stream;
        private string password;

        protected abstract string PrepareLine();

        /// <summary>
        /// Initializes a new instance of the <see cref="TextExtractor"/> class.
        /// </summary>
        /// <param name="stream">An input stream containing the contents of the file.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <exception cref="ArgumentNullException"><c>stream</c> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><c>stream</c> does not support reading.</exception>
        /// <exception cref="GalnoRasParserException">An error occurred reading the contents of the <c>stream</c>.</exception>
        protected TextExtractor(Stream stream, LoadOptions loadOptions)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // Licence verification against the stream runs before anything else is stored; a
            // failure leaves the object without a stream.
            if (!LicenseVerifier.VerifyLicense(stream))
            {
                throw new GalnoRasParserException(NoLicense.Message);
            }
            SetDocumentStream(stream);
            // Rewinds the stream so that parsing always starts at the beginning, whatever the
            // caller's position.
            GetDocumentStream().Position = 0;
            this.lines = 0;
            this.textLength = 0;
            this.notificationReceiver = loadOptions == null ? null : loadOptions.NotificationReceiver;
            this.MediaType = loadOptions == null ? null : loadOptions.MediaType;
            this.Encoding = loadOptions == null ? null : loadOptions.Encoding;
            SetPassword(loadOptions == null ? null : loadOptions.Password);

            // Licence state is captured once per instance and does not change during the
            // instance's lifetime.
            this.licensed = LicenseVerifier.VerifyLicense();
        }

        /// <summary>
        /// Gets a value indicating whether the object is disposed.
        /// </summary>
        public bool IsDisposed
        {
            // Disposal is detected only by the stream reference being null.
            get { return GetDocumentStream() == null; }
        }

        /// <summary>
        /// Gets the origin media type (MIME) of the document.
        /// </summary>
        /// <example>
        /// This example demonstrates how to set data and media type before loading document.
        /// <code language="csharp">
        /// 
        /// using (var stream = new FileStream(&quot;data.bin&quot;, FileMode.Open))
        /// {
        ///     LoadOptions loadOptions = new LoadOptions(&quot;application/vnd.openxmlformats-officedocument.presentationml.presentation&quot;, null, null);
        ///     using (SlidesTextExtractor extractor = new SlidesTextExtractor(stream, loadOptions))
        ///     {
        ///         var s = extractor.ExtractAll();
        ///     }
        /// }
        /// </code>
        /// </example>
        public string MediaType
        {
            get { return this.mediaType; }
            protected set { this.mediaType = value; }
        }

        /// <summary>
        /// Encoding, which should be used for interpreting string data in case of text documents.
        /// </summary>
        public Encoding Encoding
        {
            get { return this.encoding; }
            protected set { this.encoding = value; }
        }

        internal Stream GetDocumentStream()
        {
            return stream;
        }

        private void SetDocumentStream(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Gets a password to open protected files. 
        /// </summary>
        /// <example>
        /// This example demonstrates how to set data and password before loading protected file.
        /// <code language="csharp">
        /// using (var stream = System.IO.File.OpenRead(&quot;protected.pptx&quot;))
        /// {
        ///    LoadOptions loadOptions = new LoadOptions(null, null, &quot;password&quot;);
        ///    using (SlidesTextExtractor extractor = new SlidesTextExtractor(stream, loadOptions))
        ///    {
        ///        var text = extractor.ExtractAll();
        ///    }
        /// }
        /// </code>
        /// </example>
        protected string Password
        {
            get { return this.password; }
        }

        /// <summary>
        /// Sets a password to open protected files.
        /// </summary>
        /// <param name="password">A password to open protected files.</param>
        private void SetPassword(string password){
            this.password = password;
        }        

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Resets the extractor to its initial state.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The object is disposed.</exception>
        public virtual void Reset()
        {
            // Throws after disposal; only the counters are cleared here, and subclasses reset
            // their own reading state.
            CheckDisposed();
            lines = 0;
            textLength = 0;
        }

        /// <summary>
        /// Extracts next line of text from file.
        /// </summary>
        /// <returns>A next line of text or <c>null</c> if there is no more text.</returns>
        /// <exception cref="ObjectDisposedException">The object is disposed.</exception>
        /// <exception cref="GalnoRasParserException">The file could not be parsed.</exception>
        public string ExtractLine()
        {
            try
            {
                return ExtractTextLine();
            }
            catch (Exception ex)
            {

                SendNotification(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }
        
        /// <summary>
        /// Extracts all text from file.
        /// </summary>
        /// <returns>Extracted text.</returns>
        /// <exception cref="GalnoRasParserException">An error occurred extracting text from the file.</exception>
        public string ExtractAll()
        {
            try
            {
                return ExtractText();
            }
            catch (Exception ex)
            {
                SendNotification(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }

        internal void SendNotification(NotificationMessage message)
        {
            if (notificationReceiver != null && message != null)
            {
                notificationReceiver.ProcessMessage(message);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by this class and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose can be called repeatedly; only the first call disposes the stream.
            if (GetDocumentStream() == null)
            {
                return;
            }

            // The caller's stream is disposed by this object, so the caller must not use it
            // afterwards.
            GetDocumentStream().Dispose();
            SetDocumentStream(null);
        }

        /// <summary>
        /// Checks this instance.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The object is disposed.</exception>
        protected void CheckDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(null);
            }
        }

        /// <summary>
        /// Retrieves all text.
        /// </summary>
        /// <returns>Extracted text.</returns>
        protected virtual string ExtractText()
        {
            CheckDisposed();
            StringBuilder sb = new StringBuilder();
            string text = PrepareLine();
            while (text != null)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                    // Newlines count toward the trial cap.
                    this.textLength += Environment.NewLine.Length;
                }
                if (!licensed)
                {
                    // Trims a line that would exceed the cap; for example, with 1590 used, a
                    // 20-character line is cut to 10.
                    if (text != null && text.Length + this.textLength > TrialCharLimit)
                    {
                        // Math.Max prevents a negative length when newlines alone have already
                        // pushed the count past the cap.
                        text = text.Substring(0, Math.Max(0, TrialCharLimit - this.textLength));
                    }
                }
                this.textLength += text == null ? 0 : text.Length;
                // A non-empty notice ends extraction: the notice is appended instead of the line
                // and no further lines are read.
                string limited = licensed
                    ? null
                    : LicenseVerifier.InsertEvaluationNoticeMessage(GetDocumentStream(), this.lines, this.textLength);

                if (string.IsNullOrEmpty(limited))
                {
                    this.lines++;
                    sb.Append(text);
                    text = PrepareLine();
                }
                else
                {
                    sb.Append(limited);
                    text = null;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Retrieves next line of text.
        /// </summary>
        /// <returns>A next line of text or null if there are no more text.</returns>
        protected virtual string ExtractTextLine()
        {
            CheckDisposed();
            // -1 marks that the evaluation notice has already been returned; after that, every
            // call returns null.
            if (lines == -1)
            {
                return null;
            }
            string result = PrepareLine();
            if (!licensed)
            {
                if (result != null && result.Length + this.textLength > TrialCharLimit)
                {
                    result = result.Substring(0, Math.Max(0, TrialCharLimit - this.textLength));
                }
            }
            this.textLength += result == null ? 0 : result.Length;
            // Unlike ExtractText, any non-null notice, even an empty one, ends line-by-line
            // reading.
            string limited = licensed ? null : LicenseVerifier.InsertEvaluationNoticeMessage(GetDocumentStream(), this.lines, this.textLength);
            if (limited != null)
            {
                lines = -1;
                return limited;
            }
            // Counts lines returned, including the final null, which the notice check uses to
            // decide when to stop.
            lines++;
            return result;
        }
    }
}
