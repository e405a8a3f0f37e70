using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents template item.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class TemplateItem
    {
        /// <summary>
        /// Name
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string name;
        
        /// <summary>
        /// Page idx
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? pageIndex;
        
        /// <summary>
        /// Upper case name
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool useUpperCaseName;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateItem"/> class.
        /// </summary>
        /// <param name="name">Item name.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="useUpperCaseName">Use upper case name to keep in metadata.</param>
        /// <exception cref="ArgumentException">name</exception>
        protected TemplateItem(string name, int? pageIndex, bool useUpperCaseName)
        {
            // Null or empty names throw. A whitespace-only name passes.
            if (string.IsNullOrEmpty(name)) { throw new ArgumentException("name"); }

            // Upper-casing happens once here, and Name returns the stored form. Template's
            // uniqueness check upper-cases again, so this flag never changes whether two names
            // clash.
            this.SetName(useUpperCaseName ? name.ToUpperInvariant() : name);
            // A null index means the first page. No range check is made, so negative values are
            // stored as given.
            this.SetPageIndex(pageIndex);
            // The flag is kept for readers and for saving. Name has already been converted, so the
            // flag has no further effect on it.
            this.SetUseUpperCaseName(useUpperCaseName);
        }

        /// <summary>
        /// Gets item name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Sets the name.
        /// </summary>
        /// <param name="name">Name.</param>
        private void SetName(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets optional page index where will be parsed. Null is equals first page.
        /// </summary>
        /// <value>The index of the page.</value>
        public int? PageIndex
        {
            get { return this.pageIndex; }
        }

        /// <summary>
        /// Sets the page index.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        private void SetPageIndex(int? pageIndex)
        {
            this.pageIndex = pageIndex;
        }

        /// <summary>
        /// Gets a value indicating whether [use upper case name].
        /// </summary>
        /// <value><c>true</c> if [use upper case name]; otherwise, <c>false</c>.</value>
        public bool UseUpperCaseName { get { return this.useUpperCaseName; } }

        /// <summary>
        /// Sets whether to use upper case name.
        /// </summary>
        /// <param name="useUpperCaseName">if set to <c>true</c> [use upper case name].</param>
        private void SetUseUpperCaseName(bool useUpperCaseName)
        {
            this.useUpperCaseName = useUpperCaseName;
        }
    }
}
