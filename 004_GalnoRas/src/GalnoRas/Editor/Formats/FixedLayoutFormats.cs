/*
 * Holds a single fixed-layout format, PDF with id 1, and offers the same All, FromExtension and
 * file-name cast members as the other format classes.
 */
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Formats
{
    [ComVisible(false)]
    public partial class FixedLayoutFormats : DocumentFormatBase
    {
        public static readonly FixedLayoutFormats Pdf = new FixedLayoutFormats(1, "Portable Document Format", "application/pdf", "pdf");

        public static IEnumerable<FixedLayoutFormats> All
        {
            get { return GetAll<FixedLayoutFormats>(); }
        }

        public static FixedLayoutFormats FromExtension(string extension)
        {
            return FromExtension<FixedLayoutFormats>(extension);
        }

        /// <summary>
        /// "report.pdf" reduces to "pdf" before lookup, and a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public static explicit operator FixedLayoutFormats(string extension)
        {
            if (extension == null) { throw new System.ArgumentNullException("extension"); }
            return FromExtension<FixedLayoutFormats>(extension.Split('.').Last());
        }
    }
}
