namespace GalnoRas.Editor.Options
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Editing options for <see cref="Formats.FixedLayoutFormats"/>.
    /// </summary>
    [ComVisible(false)]
    public abstract class FixedLayoutEditOptionsBase : IEditOptions
    {
        /// <summary>
        /// Abstract, with a protected constructor, so only derived classes create instances. Images
        /// are included and pagination is off unless set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool skipImages;
        
        /// <summary>
        /// Starts as PageRange.AllPages; the setter stores whatever it is given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageRange pages = PageRange.AllPages;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool enablePagination;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FixedLayoutEditOptionsBase"/> class.  
        /// </summary>
        protected FixedLayoutEditOptionsBase()
        {
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to skip image which embedded in document. Default 'false'.
        /// </summary>
        public bool SkipImages
        {
            get => this.skipImages;
            set => this.skipImages = value;
        }

        /// <summary>
        /// Gets or sets a range of pages to convert. Default is <see cref="PageRange.AllPages"/>
        /// </summary>
        public PageRange Pages
        {
            get => this.pages;
            set => this.pages = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable pagination].
        /// </summary>
        public bool EnablePagination
        {
            get => this.enablePagination;
            set => this.enablePagination = value;
        }
    }
}
