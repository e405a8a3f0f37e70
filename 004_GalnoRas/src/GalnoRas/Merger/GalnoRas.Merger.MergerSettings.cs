using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Merger.Logging;

namespace GalnoRas.Merger
{
    /// <summary>
    /// Settings of merger.
    /// </summary>
    [ComVisible(false)]
    public class MergerSettings
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IKeyValueStore _cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GalnoRas.Merger.MergerSettings" /> class.
        /// </summary>
        public MergerSettings()
        {
            // The other constructors chain here first, so the cache and logger always start as
            // no-op instances and are then replaced.
            _cache = (IKeyValueStore)EmptyStateStore.Instance;
            this.Logger = NullLogger2.Instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GalnoRas.Merger.MergerSettings" /> class.
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        public MergerSettings(ILogger logger)
            : this()
        {
            // A null logger is rejected here, although the Logger setter itself accepts null.
            if (logger == null)
                throw new ArgumentNullException("logger");
            this.Logger = logger;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GalnoRas.Merger.MergerSettings"/> class.
        /// </summary>
        internal MergerSettings(IKeyValueStore cache) : this()
        {
            if (cache == null) throw new ArgumentNullException("cache");
            _cache = cache;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GalnoRas.Merger.MergerSettings"/> class.
        /// </summary>
        internal MergerSettings(IKeyValueStore cache, ILogger logger)
            : this()
        {
            if (logger == null)
                throw new ArgumentNullException("logger");
            // The logger is checked before the cache, so when both are null the exception names
            // "logger".
            if (cache == null) throw new ArgumentNullException("cache");
            _cache = cache;
            this.Logger = logger;
        }

        /// <summary>
        /// Gets or sets the logger instance.
        /// </summary>
        /// <value>The logger.</value>
        public ILogger Logger { get; set; }

        internal IKeyValueStore GetCache()
        {
            return this._cache;
        }

        /// <summary>
        /// Replaces the cache without a null check, unlike the constructors.
        /// </summary>
        internal void SetCache(IKeyValueStore cache)
        {
            this._cache = cache;
        }
    }
}
