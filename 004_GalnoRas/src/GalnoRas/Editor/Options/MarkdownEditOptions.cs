namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// ImageLoadCallback stays null unless set, and no default handler is supplied here.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class MarkdownEditOptions : IEditOptions
    {
        /// <summary>
        /// Gets or sets custom image load handler<see cref="IMarkdownImageLoadCallback"/> . 
        /// </summary>
        public IMarkdownImageLoadCallback ImageLoadCallback { get; set; }
    }
}
