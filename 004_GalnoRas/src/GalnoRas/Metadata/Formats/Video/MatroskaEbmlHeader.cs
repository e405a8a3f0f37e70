using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Missing fields fall back to version 1 and DocType "matroska". Versions are stored as long
    /// and cast to byte, which keeps only the low 8 bits, so 257 reads as 1.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaEbmlHeader : MatroskaBasePackage
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        public byte Version
        {
            get { return (byte)GetValue("EBMLVERSION").ToStruct(1L); }
        }

        /// <summary>
        /// Gets the read version.
        /// </summary>
        public byte ReadVersion
        {
            get { return (byte)GetValue("EBMLREADVERSION").ToStruct(1L); }
        }

        /// <summary>
        /// Gets the matroska type.
        /// </summary>
        public string DocType
        {
            get { return GetValue("DOCTYPE").ToClass<string>() ?? "matroska"; }
        }

        /// <summary>
        /// Gets the doc type version.
        /// </summary>
        public byte DocTypeVersion
        {
            get { return (byte)GetValue("DOCTYPEVERSION").ToStruct(1L); }
        }

        /// <summary>
        /// Gets the doc type read version.
        /// </summary>
        public byte DocTypeReadVersion
        {
            get { return (byte)GetValue("DOCTYPEREADVERSION").ToStruct(1L); }
        }
    }
}
