using System.Runtime.InteropServices;
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Logging;

namespace GalnoRas.Viewer
{
    /// <summary>
    /// Provides options for <see cref="Viewer"/> instance.
    /// </summary>
    [ComVisible(false)]
    public class ViewerSettings
    {
        /// <summary>
        /// Both fields are set only by a constructor and exposed read-only, so one settings
        /// instance keeps the same cache and logger for its whole lifetime.
        /// </summary>
        readonly ICache cache;
        readonly ILogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewerSettings"/> class.
        /// </summary>
        /// <param name="cache">The cache.</param>
        /// <param name="logger">The logger.</param>
        public ViewerSettings(ICache cache, ILogger logger)
        {
            // Values are stored as given, with no null check. The one-argument constructors fill
            // the other slot with NullCache.Instance or CacheDefaults.DefaultLogger.
            this.cache = cache;
            this.logger = logger;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewerSettings"/> class.
        /// </summary>
        /// <param name="cache">The cache.</param>
        public ViewerSettings(ICache cache)
            : this(cache, CacheDefaults.DefaultLogger)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewerSettings"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public ViewerSettings(ILogger logger)
            : this(NullCache.Instance, logger)
        { }

        /// <summary>
        /// Gets the cache implementation.
        /// </summary>
        public ICache Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// Gets the logger implementation.
        /// </summary>
        public ILogger Logger
        {
            get { return logger; }
        }
    }
}
