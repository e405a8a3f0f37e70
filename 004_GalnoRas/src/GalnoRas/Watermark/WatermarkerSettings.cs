using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Search.Objects;

namespace GalnoRas.Watermark
{
    /// <summary>
    /// Provides general settings for Watermarker.
    /// </summary>
    [ComVisible(false)]
    public sealed class WatermarkerSettings
    {
        #region fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SearchableObjects searchableObjects;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ILogger logger;

        #endregion fields

        #region methods

        /// <summary>
        /// Writes errors to log.
        /// </summary>
        /// <param name="ex">The exception to write.</param>
        /// <param name="message">The message to write with additional info.</param>
        /// <param name="parameters">The message parameters.</param>
        internal void LogError(WatermarkException ex, string message, params object[] parameters)
        {
            // Logging is optional: with no logger, every Log method returns here and the message
            // is never formatted.
            if (Logger == null)
            {
                return;
            }

            // string.Format runs only when a logger is set, so a null message or a placeholder
            // index beyond the parameters throws only then. Literal braces must be doubled even
            // when no parameters are passed.
            this.Logger.Error(string.Format(message, parameters), ex);
        }

        /// <summary>
        /// Writes errors to log.
        /// </summary>
        /// <param name="ex">The exception to write.</param>
        internal void LogError(WatermarkException ex)
        {
            if (Logger == null)
            {
                return;
            }

            // ex must not be null here, since its Message is read once a logger is set.
            this.Logger.Error(ex.Message, ex);
        }

        /// <summary>
        /// Writes warnings to log.
        /// </summary>
        /// <param name="message">The message to write with additional info.</param>
        /// <param name="parameters">The message parameters.</param>
        internal void LogWarning(string message, params object[] parameters)
        {
            if (Logger == null)
            {
                return;
            }

            this.Logger.Warning(string.Format(message, parameters));
        }

        /// <summary>
        /// Writes trace messages to log.
        /// </summary>
        /// <param name="message">The message to write with additional info.</param>
        /// <param name="parameters">The message parameters.</param>
        internal void LogTrace(string message, params object[] parameters)
        {
            if (Logger == null)
            {
                return;
            }

            this.Logger.Trace(string.Format(message, parameters));
        }

        #endregion methods

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WatermarkerSettings"/> class.
        /// </summary>
        public WatermarkerSettings()
        {
            // Created once and readonly; callers change which objects are searched through the
            // getter, never by replacing the instance.
            this.searchableObjects = new SearchableObjects();
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <value>The default.</value>
        public static WatermarkerSettings Default => new WatermarkerSettings();

        /// <summary>
        /// Gets the searchable objects.
        /// </summary>
        /// <value>The searchable objects.</value>
        public SearchableObjects SearchableObjects => this.searchableObjects;

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public ILogger Logger
        {
            get => this.logger;
            // No null check; assigning null switches logging off again.
            set => this.logger = value;
        }

        #endregion properties
    }
}
