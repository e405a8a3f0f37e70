using System;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents a parameters of OnLoading event of <see cref="ExternalResourceHandler"/> class.
    /// </summary>
    public sealed class ExternalResourceLoadingArgs
    {
        private string uri;
        private bool skipped;
        private byte[] data;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalResourceLoadingArgs"/> class.
        /// </summary>
        public ExternalResourceLoadingArgs(string uri)
        {
            // Only construction rejects a null or empty URI; the Uri setter later accepts any
            // value.
            if (string.IsNullOrEmpty(uri))
                throw new ArgumentException(ResourceStrings.azv(844085023), ResourceStrings.azv(844085036));

            this.Uri = uri;
            // Defaults mean load normally from Uri with no preloaded data; a handler may change
            // these during OnLoading.
            this.Skipped = false;
            this.Data = null;
        }

        /// <summary>
        /// Gets or sets the URI of the resource.
        /// You can use this property to load resource from other location.
        /// </summary>
        public string Uri
        {
            get => this.uri;
            set => this.uri = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether resource loading is skipped.
        /// if true, you can load the resource manually and pass data to the <see cref="Data"/> property.
        /// </summary>
        public bool Skipped
        {
            get => this.skipped;
            set => this.skipped = value;
        }

        /// <summary>
        /// Gets or sets the loaded resource data.
        /// You can pass the loaded data to this property to use then.
        /// </summary>
        public byte[] Data
        {
            get => this.data;
            set => this.data = value;
        }
    }
}
