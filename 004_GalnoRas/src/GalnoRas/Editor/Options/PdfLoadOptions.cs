namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Password stays null unless set, and this class applies no check to it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PdfLoadOptions : ILoadOptions
    {
        /// <summary>
        /// Gets or sets a password to be used in the attempts to open an encrypted PDF file.
        /// </summary>
        /// <value>A password to be used in the attempts to open an encrypted PDF file.</value>
        public string Password { get; set; }
    }
}
