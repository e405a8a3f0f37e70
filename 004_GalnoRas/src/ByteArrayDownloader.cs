using System;
using System.Net.Http;
using System.Threading;

   /// <summary>
   /// Owns one HttpClient that is reused for every download. Dispose this object to release it.
   /// </summary>
   internal sealed class ByteArrayDownloader : IDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TimeSpan timeout;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly HttpClient httpClient;

        public ByteArrayDownloader(TimeSpan timeout)
        {
            this.timeout = timeout;
            this.httpClient = new HttpClient();
        }

        public byte[] DownloadBytes(string url)
        {
            var cancellation = new System.Threading.CancellationTokenSource(this.timeout);
            var result = this.httpClient.GetByteArrayAsync(url);
            // Wait throws OperationCanceledException once the timeout elapses. A failed download
            // is rethrown from Result as AggregateException.
            result.Wait(cancellation.Token);
            return result.Result;
        }

        protected void Dispose11(bool disposing)
        {
            if (this.httpClient != null)
            {
                this.httpClient.Dispose();
            }
        }

        public void Dispose()
        {
            this.Dispose11(true);
            GC.SuppressFinalize(this);
        }
    }
