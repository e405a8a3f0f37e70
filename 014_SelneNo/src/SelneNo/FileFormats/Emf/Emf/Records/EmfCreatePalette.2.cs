/*
 * Object creation record that pairs a palette index with an EmfLogPalette. It is only built from
 * an existing EmfRecord, and all its members are plain stored values.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfCreatePalette : EmfObjectCreationRecordType
    {
        private int paletteIndex;
        private EmfLogPalette logPalette;

        public EmfCreatePalette(EmfRecord source) : base(source)
        {
        }

        public int IhPal
        {
            get
            {
                return this.paletteIndex;
            }
            set
            {
                this.paletteIndex = value;
            }
        }

        /// <summary>
        /// LogPalette is stored and returned by reference; no copy is made.
        /// </summary>
        public EmfLogPalette LogPalette
        {
            get
            {
                return this.logPalette;
            }
            set
            {
                this.logPalette = value;
            }
        }
    }
}
