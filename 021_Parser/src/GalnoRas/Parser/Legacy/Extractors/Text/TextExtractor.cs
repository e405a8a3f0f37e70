using System;
using System.IO;
using System.Text;
using GalnoRas.Parser.Legacy.Diagnostics;

#pragma warning disable 1591

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Base class for strongly-typed text extraction.
    /// </summary>
    /// <seealso cref="Extractors.Text.WordsTextExtractor"/>
    /// <seealso cref="Extractors.Text.XmlTextExtractor"/>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class TextExtractor : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextExtractor"/> class.
        /// </summary>
        /// <param name="stream">The stream containing document data to parse.</param>
        /// <param name="loadOptions">Document loading options. May be <c>null</c>.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="stream"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="GalnoRasParserException">
        /// <paramref name="stream"/> does not represent supported format or it is corrupted.
        /// </exception>
        protected TextExtractor(Stream stream, LoadOptions loadOptions)
        {
            // The stream is owned from here on: Dispose closes it, and a null stream is how
            // IsDisposed is detected.
            if (stream == null)
                throw new ArgumentNullException("stream");

            // The format is checked before any state is set, so a rejected stream leaves no
            // half-built extractor.
            if (!Helper.IsSupportedFormat(stream, true))
                throw new GalnoRasParserException("Data of the stream is not in supported format. It is corrupted.");

            processingInformation = new ProcessingInformation(ProcessingInformation.CreateFromStream(stream));
            // Text and line extraction start enabled at 1; derived extractors copy the
            // TextExtraction value into their own features.
            processingInformation[ProcessingInformation.TextExtraction] = 1;
            processingInformation[ProcessingInformation.TextLineExtraction] = 1;
            this.stream = stream;

            // The format check may have moved the stream, so reading restarts at the beginning.
            this.stream.Position = 0;
            // streamPosition counts lines handed out, and textPosition counts characters handed
            // out. Both start at zero here and again after Reset.
            streamPosition = 0;
            textPosition = 0;

            // Load options are optional. With null options there is no receiver, media type,
            // encoding or password.
            this.notificationReceiver = loadOptions != null ? loadOptions.NotificationReceiver : null;
            MediaType = loadOptions != null ? loadOptions.MediaType : null;
            Encoding = loadOptions != null ? loadOptions.Encoding : null;
            SetPassword(loadOptions != null ? loadOptions.Password : null);

            // The licence state is read once, so a licence applied after construction does not
            // change this instance.
            isLicensed = Helper.IsLicensed();
        }

        /// <summary>
        /// Gets a value indicating whether the current instance of <see cref="TextExtractor"/> class has been disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the current instance of <see cref="TextExtractor"/> class is disposed;
        /// <c>false</c> otherwise.
        /// </value>
        public bool IsDisposed
        {
            // A null stream is the disposed marker, which is why Dispose clears the field after
            // closing it.
            get { return stream == null; }
        }

        /// <summary>
        /// Gets the media type of the document.
        /// </summary>
        public string MediaType { get; protected set; }

        /// <summary>
        /// Gets the character encoding of the document, if applicable.
        /// </summary>
        public Encoding Encoding { get; protected set; }

        internal ProcessingInformation ProcessingInformation
        {
            get { return processingInformation; }
        }

        internal Stream Stream
        {
            get { return stream; }
        }

        private void SetStream(Stream value)
        {
            stream = value;
        }

        protected string Password
        {
            get { return password; }
        }
               
        private void SetPassword(string value)
        {
            password = value;
        }

        /// <summary>
        /// Releases resources allocated by this class and optionally releases managed resources.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize is kept even though no finalizer is declared here, so a derived
            // finalizer is not run after an explicit Dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Resets the extractor internal state allowing to extract text from it from the start.
        /// </summary>
        public virtual void Reset()
        {
            CheckDisposed();
            // This only rewinds the counters. Derived classes must also drop their readers, or
            // reading would continue from where it stopped.
            streamPosition = 0;
            textPosition = 0;
        }

        /// <summary>
        /// Extracts the next text line from the document.
        /// </summary>
        /// <returns>
        /// The next text line from the document or <c>null</c> if the document does not contain any more text lines.
        /// </returns>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        public string ExtractLine()
        {
            try
            {
                // Usage is recorded before extraction, so a call counts even if it then throws.
                processingInformation.AddModification(ProcessingInformation.TextLineExtraction, 1);
                return ExtractTextLine();
            }
            catch (Exception ex)
            {
                // The error is sent to the receiver and then rethrown unchanged. The notification
                // does not replace the exception.
                NotifyMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }

        /// <summary>
        /// Extracts text from the document.
        /// </summary>
        /// <returns>Text of the document.</returns>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        public string ExtractAll()
        {
            try
            {
                processingInformation.AddModification(ProcessingInformation.TextExtraction, 1);
                return ExtractText();
            }
            catch (Exception ex)
            {
                NotifyMessage(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }

        internal void NotifyMessage(NotificationMessage message)
        {
            if (notificationReceiver != null && message != null)
                notificationReceiver.ProcessMessage(message);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The null check makes repeated Dispose calls harmless.
            if (stream != null)
            {
                stream.Dispose();
                SetStream(null);
            }
        }

        protected void CheckDisposed()
        {
            // ObjectDisposedException is thrown with no object name.
            if (IsDisposed)
                throw new ObjectDisposedException(null);
        }

        protected virtual string ExtractText()
        {
            CheckDisposed();

            StringBuilder builder = new StringBuilder();
            // Lines are joined with Environment.NewLine. The separator length is added to
            // textPosition so the unlicensed limit counts it.
            string textLine = PrepareLine();
            while (textLine != null)
            {
                if (builder.Length > 0)
                {
                    builder.AppendLine();
                    textPosition += Environment.NewLine.Length;
                }

                // Unlicensed output is capped at 1600 characters. For example, with textPosition
                // 1500 and a 300-character line, 1800 exceeds 1600, and the line is cut to
                // min(300, 1500 + 300 - 1600) = 200 characters.
                if (!isLicensed && textLine != null && textLine.Length + textPosition > 1600)
                    textLine = textLine.Substring(0, Math.Min(textLine.Length, textPosition + textLine.Length - 1600));
                textPosition += textLine == null ? 0 : textLine.Length;

                // Helper.GetText decides whether the unlicensed limit has been reached. A
                // non-empty result is appended in place of the line and ends the loop.
                string lastText = isLicensed ? null : Helper.GetText(stream, streamPosition, textPosition);
                if (string.IsNullOrEmpty(lastText))
                {
                    ++streamPosition;
                    builder.Append(textLine);
                    textLine = PrepareLine();
                }
                else
                {
                    builder.Append(lastText);
                    // Setting the line to null ends the loop, so no further lines are read after
                    // the limit text.
                    textLine = null;
                }
            }
            return builder.ToString();
        }

        protected virtual string ExtractTextLine()
        {
            CheckDisposed();
            // The end mark is set once limit text has been returned, so every later call returns
            // null until Reset.
            if (streamPosition == streamPositionEndMark)
                return null;

            string textLine = PrepareLine();

            if (!isLicensed)
            {
                if (textLine != null && textLine.Length + textPosition > 1600)
                    textLine = textLine.Substring(0, textPosition + textLine.Length - 1600);
            }
            // A null line, meaning end of document, adds nothing to the count.
            textPosition += textLine == null ? 0 : textLine.Length;

            string lastText = isLicensed ? null : Helper.GetText(stream, streamPosition, textPosition);
            // Unlike ExtractText, any non-null result here counts as reaching the limit, including
            // an empty string.
            if (lastText != null)
            {
                // Text is limited, so ignore result of PrepareLine() and finish extraction.
                streamPosition = streamPositionEndMark;
                return lastText;
            }

            // The line index only advances when a real line is returned.
            ++streamPosition;
            return textLine;
        }

        /// <summary>
        /// Returns the next raw line, or null at the end. It must read forward from the current
        /// state, because Reset relies on subclasses restarting it.
        /// </summary>
        protected abstract string PrepareLine();

        /// <summary>
        /// -1 can never be a real line index, since streamPosition only increments from 0.
        /// </summary>
        private const int streamPositionEndMark = -1;

        private readonly INotificationReceiver notificationReceiver;
        private readonly bool isLicensed;
        private readonly ProcessingInformation processingInformation;
        private int streamPosition;
        private int textPosition;
        private Stream stream;
        private string password;
    }
}
