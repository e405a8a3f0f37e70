namespace GalnoRas.Search.Scaling.Configuring
{
    /// <summary>
    /// Represents type of service.
    /// </summary>
    internal enum ServiceType
    {
        /// <summary>
        /// Service is indexer.
        /// </summary>
        Indexer,
        /// <summary>
        /// Service is searcher.
        /// </summary>
        Searcher,
        /// <summary>
        /// Service is extractor.
        /// </summary>
        Extractor,
        /// <summary>
        /// Service is shard.
        /// </summary>
        Shard
    }
}
