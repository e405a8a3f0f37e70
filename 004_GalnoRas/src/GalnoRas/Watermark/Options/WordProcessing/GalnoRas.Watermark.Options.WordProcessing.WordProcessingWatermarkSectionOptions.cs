/*
 * Holds a section index for word-processing watermark options, on top of the inherited base
 * options; the constructor sets it to -1 and the setter stores any value without checking it.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.WordProcessing
{
    [ComVisible(false)]
    public sealed class WordProcessingWatermarkSectionOptions : WordProcessingWatermarkBaseOptions
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int sectionIndex;
        public WordProcessingWatermarkSectionOptions()
        {
            SectionIndex = -1;
        }
        public int SectionIndex
        {
            get
            {
                return sectionIndex;
            }
            set
            {
                sectionIndex = value;
            }
        }
    }
}
