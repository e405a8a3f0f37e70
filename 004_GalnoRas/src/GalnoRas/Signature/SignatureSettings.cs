using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Logging;

namespace GalnoRas.Signature
{
    /// <summary>
    /// Allows configuring the behaviour of the library.
    /// </summary>
    [ComVisible(false)]
    public class SignatureSettings
    {
        /// <summary>
        /// No debugger view for the backing fields below; the public properties expose the same
        /// values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CultureInfo defaultCulture = new CultureInfo("en-US");

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool showDeletedSignaturesInfo = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool saveDocumentOnEmptyUpdate = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool saveDocumentOnEmptyDelete = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includeStandardMetadataSignatures;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ILogger logger;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LogLevel logLevel = LogLevel.All;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureSettings"/> class.
        /// </summary>
        public SignatureSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureSettings"/> class.
        /// </summary>
        /// <param name="logger">An instance of the logger.</param>
        public SignatureSettings(ILogger logger)
        {
            this.SetLogger(logger);
        }

        /// <summary>
        /// Specifies culture info used by default during signing operations.
        /// </summary>
        /// <value>Default value: "en-us".</value>
        /// <remarks>This culture info is used by default only. 
        /// Use signature-level API for specifying a culture explicitly.</remarks>
        public CultureInfo DefaultCulture
        {
            get { return this.defaultCulture; }
            set { this.defaultCulture = value; }
        }

        /// <summary>
        /// Indicates whether signing or verifying operations should return detailed information about deleted signatures.
        /// </summary>     
        /// <value>Default value: true</value>
        public bool ShowDeletedSignaturesInfo
        {
            get { return this.showDeletedSignaturesInfo; }
            set { this.showDeletedSignaturesInfo = value; }
        }

        /// <summary>
        /// Indicates whether library should save resulting document by original path or not, on empty update operations (if no operations were performed)
        /// </summary>     
        /// <value>Default value: true</value>
        public bool SaveDocumentOnEmptyUpdate
        {
            get { return this.saveDocumentOnEmptyUpdate; }
            set { this.saveDocumentOnEmptyUpdate = value; }
        }

        /// <summary>
        /// Indicates whether library should save resulting document by original path or not, on empty delete operations (if no operations were performed)
        /// </summary>     
        /// <value>Default value: true</value>
        public bool SaveDocumentOnEmptyDelete
        {
            get { return this.saveDocumentOnEmptyDelete; }
            set { this.saveDocumentOnEmptyDelete = value; }
        }

        /// <summary>
        /// Indicates whether signing or verifying operations should include standard document metadata into the collection with verification results.
        /// </summary>     
        /// <value>Default value: false</value>
        public bool IncludeStandardMetadataSignatures
        {
            get { return this.includeStandardMetadataSignatures; }
            set { this.includeStandardMetadataSignatures = value; }
        }

        /// <summary>
        /// Read-only: the logger can only be supplied through the constructor and cannot change
        /// afterwards.
        /// </summary>
        public ILogger Logger
        {
            get { return this.logger; }
        }

        /// <summary>
        /// Gets or sets the log level. Log messages are passed to the external logger which should be configured to write them to the desired target (file or console for example.)
        /// </summary>     
        /// <value>Default value: <see cref="LogLevel.All"/></value>
        public LogLevel LogLevel
        {
            get { return this.logLevel; }
            set { this.logLevel = value; }
        }

        /// <summary>
        /// Gives the signature these settings only when it has none yet; settings already attached
        /// are never replaced, and a null signature is ignored.
        /// </summary>
        internal void AttachTo(BaseSignature signature)
        {
            if ((signature != null) && (signature.GetSettings() == null))
            {
                signature.SetSettings(this);
            }
        }
        private void SetLogger(ILogger value)
        {
            this.logger = value;
        }

        /// <summary>
        /// LogLevel is tested as a bit set: a level is on when the configured value equals it or
        /// contains all of its bits, so a combined setting enables each of its parts.
        /// </summary>
        internal bool IsLevelEnabled(LogLevel level)
        {
            if (this.LogLevel == level)
            {
                return true;
            }
            return (LogLevel & level) == level;
        }

        /// <summary>
        /// The logger call is skipped both when no logger is set and when the Error bit is filtered
        /// out; the same guard repeats in the methods below.
        /// </summary>
        internal void LogError(Exception exception, string message)
        {
            if ((Logger != null) && this.IsLevelEnabled(LogLevel.Error))
            {
                Logger.Error(message, exception);
            }
        }

        internal void LogTrace(string message)
        {
            if ((Logger != null) && this.IsLevelEnabled(LogLevel.Trace))
            {
                Logger.Trace(message);
            }
        }

        internal void LogWarning(string message)
        {
            if ((Logger != null) && this.IsLevelEnabled(LogLevel.Warning))
            {
                Logger.Warning(message);
            }
        }

        internal void LogWarningException(string message, Exception exception)
        {
            if ((Logger != null) && this.IsLevelEnabled(LogLevel.Warning))
            {
                // Only the exception message is logged, after a colon, not its stack trace;
                // exception must not be null while the warning level is enabled.
                Logger.Warning(message + ":" + exception.Message);
            }
        }
    }
}
