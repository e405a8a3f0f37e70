namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EOF record
    /// Parsing the meta file are the end of file has been reached.
    /// </summary>
    [EmfRecordSignature("EOF")]
    public sealed class EmfEof : EmfControlRecordType
    {
        /// <summary>
        /// Palette entries stored as packed 32-bit ARGB ints rather than color objects.
        /// </summary>
        private int[] paletteArgb32Entries;
        private int sizeLast;

        public int[] PaletteArgb32Entries
        {
            get => this.paletteArgb32Entries;

            set => this.paletteArgb32Entries = value;
        }

        public int SizeLast
        {
            get => this.sizeLast;

            set => this.sizeLast = value;
        }
    }
}
