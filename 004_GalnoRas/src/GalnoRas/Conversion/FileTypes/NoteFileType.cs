namespace GalnoRas.Conversion.FileTypes
{
    using GalnoRas.Conversion.Options.Load;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains note file types
    /// </summary>
    [ComVisible(false)]
    public sealed partial class NoteFileType : FileType
    {
        public static readonly NoteFileType One = new NoteFileType("one", "OneNote Document");

        /// <summary>
        /// With no GetQuavaLioptions override, the base NoQuavaLioptions is used.
        /// </summary>
        internal override LoadOptions CreateLoadOptions() =>
            new NoteLoadOptions();
    }
}
