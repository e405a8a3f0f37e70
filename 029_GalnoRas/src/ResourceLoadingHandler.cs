/*
 * Decides, for each resource that a document load asks for, whether to supply the bytes itself,
 * let the loader handle it, or skip it. A per-instance cache keyed by URI returns earlier
 * downloads, and hosts whose download was cancelled are remembered so that later requests to them
 * are skipped. Only URIs with one of two prefixes are downloaded, each with the configured
 * timeout. Any failure is logged as a warning and turns into Skip.
 */
using GalnoRas.Viewer.Logging;

using System;
    using System.Collections.Generic;

    internal sealed class ResourceLoadingHandler : ZenbeMex.Loading.IResourceLoadingCallback
    {
        /// <summary>
        /// Timeout to download resources
        /// </summary>
        private readonly TimeSpan downloadTimeout;

        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Hosts with unavailable resources
        /// </summary>
        private readonly List<string> blockedHosts = new List<string>();

        /// <summary>
        /// Cache for downloaded resources
        /// </summary>
        private readonly Dictionary<string, byte[]> resources = new Dictionary<string, byte[]>();

        public ResourceLoadingHandler(TimeSpan downloadTimeout, ILogger logger)
        {
            this.downloadTimeout = downloadTimeout;
            this.logger = logger;
        }

        public ZenbeMex.Loading.ResourceLoadingAction ResourceLoading(ZenbeMex.Loading.ResourceLoadingArgs args)
        {
            var uri = this.GetUri(args);

            string host = string.Empty;

            ZenbeMex.Loading.ResourceLoadingAction action = default(ZenbeMex.Loading.ResourceLoadingAction);

            TimedDownloader downloader = default(TimedDownloader);

            byte[] data, cached;

            // A cache hit is served before any host or prefix check, so a cached URI is still
            // supplied after its host has been blocked.
            if (this.resources.TryGetValue(uri, out cached))
            {
                args.SetData(cached);

                return ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
            }

            try
            {
                // An unparsable URI only logs a warning; host stays empty, and the blocked-host
                // check below is then bypassed.
                host = new System.Uri(uri).Host;
            }
            catch
            {
                logger.Warning(string.Format(StringTable.Lookup(678700490), uri));
            }

            if (!string.IsNullOrEmpty(host) && blockedHosts.Contains(host))
            {
                return ZenbeMex.Loading.ResourceLoadingAction.Skip;
            }

            // URIs with this prefix are left to the loader's default handling, without a download.
            if (!string.IsNullOrEmpty(uri) && uri.StartsWith(StringTable.Lookup(678698081)))
            {
                return ZenbeMex.Loading.ResourceLoadingAction.Default;
            }

            // Any other non-empty URI that lacks both allowed prefixes, compared
            // case-insensitively, is skipped; an empty URI falls through to the download attempt.
            if (!string.IsNullOrEmpty(uri) && !uri.StartsWith(StringTable.Lookup(678700337), System.StringComparison.InvariantCultureIgnoreCase) && !uri.StartsWith(StringTable.Lookup(678700301), System.StringComparison.InvariantCultureIgnoreCase))
            {
                return ZenbeMex.Loading.ResourceLoadingAction.Skip;
            }

            try
            {
                logger.Trace(string.Format(StringTable.Lookup(678700312), uri));

                downloader = new TimedDownloader(downloadTimeout);

                try
                {
                    data = downloader.DownloadBytes(uri);
                    // The bytes are cached before being handed over, so this instance does not
                    // download the same URI again.
                    resources.Add(uri, data);

                    args.SetData(data);
                }
                finally
                {
                    ((System.IDisposable)downloader).Dispose();
                }

                action = ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
            }
            catch (System.OperationCanceledException)
            {
                logger.Warning(string.Format(StringTable.Lookup(678700410), uri));

                // Only an OperationCanceledException blocks the host; other failures skip just
                // this URI.
                blockedHosts.Add(host);
                action = ZenbeMex.Loading.ResourceLoadingAction.Skip;
            }
            catch (System.Exception)
            {
                logger.Warning(string.Format(StringTable.Lookup(678700374), uri));

                action = ZenbeMex.Loading.ResourceLoadingAction.Skip;
            }

            return action;
        }

        private string GetUri(ZenbeMex.Loading.ResourceLoadingArgs args)
        {
            if (!string.IsNullOrEmpty(args.Uri))
            {
                return args.Uri;
            }

            return args.OriginalUri;
        }
    }
