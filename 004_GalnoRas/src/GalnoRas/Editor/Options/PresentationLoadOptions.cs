namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Unlike the PDF and spreadsheet load options, this class is not sealed. Password defaults to
    /// null.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PresentationLoadOptions : ILoadOptions
    {
        /// <summary>
        /// Gets or sets a password to be used in the attempts to open an encrypted presentation file.
        /// </summary>
        public string Password { get; set; }
    }
}
