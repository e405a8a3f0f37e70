namespace GalnoRas.Watermark.Contents.Diagram
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using Aspose.Diagram;

    /// <summary>
    /// Hyperlink.
    /// </summary>
    [ComVisible(false)]
    public class DiagramHyperlink
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Hyperlink nativeHyperlink;

        /// <summary>
        /// Stores the native hyperlink as given. Address, SubAddress and Description read from it
        /// on every access, so they always show its current values.
        /// </summary>
        internal DiagramHyperlink(Hyperlink hyperlink)
        {
            SetNativeHyperlink(hyperlink);
        }

        /// <summary>
        /// Gets the URL address of the hyperlink.
        /// </summary>
        /// <value>
        /// The URL address of the hyperlink.
        /// </value>
        public string Address => GetNativeHyperlink().Address.Value;

        /// <summary>
        /// Gets the URL subaddress of the hyperlink. This is the part of the URL that appears to the right of the # in the URL. The address points to the file name and the subaddress points to heading or a bookmark within the document.
        /// </summary>
        /// <value>The URL subaddress of the hyperlink. This is the part of the URL that appears to the right of the # in the URL.</value>
        public string SubAddress => GetNativeHyperlink().SubAddress.Value;

        /// <summary>
        /// Gets the description of the hyperlink.
        /// </summary>
        /// <value>The description of the hyperlink.</value>
        public string Description => GetNativeHyperlink().Description.Value;

        /// <summary>
        /// The hyperlink collection passes this object to the native Remove call, so it must be the
        /// same native hyperlink this wrapper was built from.
        /// </summary>
        internal Hyperlink GetNativeHyperlink()
        {
            return nativeHyperlink;
        }

        private void SetNativeHyperlink(Hyperlink hyperlink)
        {
            nativeHyperlink = hyperlink;
        }
    }
}
