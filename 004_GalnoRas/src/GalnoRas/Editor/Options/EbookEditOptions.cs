using ZenbeMex.Loading;
using Encoding = System.Text.Encoding;

namespace GalnoRas.Editor.Options
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using ZenbeMex;
    using ZenbeMex.Loading;
    using ZenbeMex.Saving;
    using Formats;
    using Metadata;

    /// <summary>
    /// Represents the ability to control conversion of .epub to Html format
    /// </summary>
    [ComVisible(false)]
    public sealed class EbookEditOptions : IEditOptions
    {
        /// <summary>
        /// Pagination is fixed by the constructor; language information starts as false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool enablePagination;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool enableLanguageInformation;

        /// <summary>
        /// Initializes a new, default instance of the <see cref="EbookEditOptions"/> class
        /// </summary>
        /// <param name="enablePagination"><c>true</c> to enabling pagination.</param>
        public EbookEditOptions(bool enablePagination) => this.EnablePagination = enablePagination;

        /// <summary>
        /// Gets or sets a value indicating whether to enabling pagination.
        /// </summary>
        public bool EnablePagination
        {
            get => this.enablePagination;
            set => this.enablePagination = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether we should process language information.
        ///   default <c>false</c>.
        /// </summary>
        public bool EnableLanguageInformation
        {
            get => this.enableLanguageInformation;
            set => this.enableLanguageInformation = value;
        }

        /// <summary>
        /// Copies exactly these two flags into a new WordProcessingEditOptions. Any option added to
        /// this class must also be copied here, or it is silently dropped.
        /// </summary>
        internal WordProcessingEditOptions ToWordProcessingOptions()
        {
            return new WordProcessingEditOptions(this.EnablePagination)
            {
                EnableLanguageInformation = this.EnableLanguageInformation
            };
        }
    }
}
