namespace GalnoRas.Viewer
{
#if NETFRAMEWORK || NETSTANDARD
    using GalnoRas.Viewer.Caching;
    using GalnoRas.Viewer.Logging;

    /// <summary>
    /// Viewer settings.
    /// </summary>
    /// <example>
    /// <code language="cs" source="..\ViewerExamples\ViewerExamples\UseCacheAndLogger.cs" />
    /// </example>
    public class ViewerSettings
    {
        private readonly ICache cache;
        private readonly ILogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewerSettings"/> class.
        /// </summary>
        /// <param name="cache">Cache instance.</param>
        /// <param name="logger">Logger instance.</param>
        public ViewerSettings(ICache cache, ILogger logger)
        {
            this.cache = cache;
            this.logger = logger;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewerSettings"/> class.
        /// </summary>
        /// <param name="cache">Cache instance.</param>
        public ViewerSettings(ICache cache)
        {
            this.cache = cache;
            this.logger = NullLogger.Instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewerSettings"/> class.
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        public ViewerSettings(ILogger logger)
        {
            this.logger = logger;
            this.cache = NullCache.Instance;
        }

        /// <summary>
        /// Gets cache instance that is used to store and load cached views.
        /// </summary>
        public ICache Cache
        {
            get
            {
                return this.cache;
            }
        }

        /// <summary>
        /// Gets logger instance that is used to log messages while viewing.
        /// </summary>
        public ILogger Logger
        {
            get
            {
                return this.logger;
            }
        }
    }
#endif
}
