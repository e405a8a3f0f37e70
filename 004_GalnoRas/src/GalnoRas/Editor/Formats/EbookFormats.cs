/*
 * Lists three e-book formats as static instances, each built from an id, a display name, a
 * media-type string and an extension string. They are reached through All, an extension lookup and
 * an explicit cast from a file name.
 */
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Formats
{
    [ComVisible(false)]
    public partial class EBookFormats : DocumentFormatBase
    {
        public static readonly EBookFormats Mobi = new EBookFormats(1, "MobiPocket (MOBI)", "application/x-mobipocket-ebook", "mobi");

        public static readonly EBookFormats Epub = new EBookFormats(2, "Electronic Publication (ePub)", "application/epub+zip", "epub");

        public static readonly EBookFormats Azw3 = new EBookFormats(3, "AZW3 (Kindle Format 8)", "application/vnd.amazon.mobi8-ebook", "azw3");
        
        /// <summary>
        /// Each read runs a fresh reflection query through GetAll.
        /// </summary>
        public static IEnumerable<EBookFormats> All
        {
            get { return GetAll<EBookFormats>(); }
        }

        public static EBookFormats FromExtension(string extension)
        {
            return FromExtension<EBookFormats>(extension);
        }

        /// <summary>
        /// Keeps only the text after the last dot, so "novel.epub" and "epub" both look up "epub".
        /// A null argument throws ArgumentNullException before any split.
        /// </summary>
        public static explicit operator EBookFormats(string extension)
        {
            if (extension == null) { throw new System.ArgumentNullException("extension"); }
            return FromExtension<EBookFormats>(extension.Split('.').Last());
        }
    }
}
