/*
 * Lists seven text-based formats with ids 1 to 7 as static instances, with the same All,
 * FromExtension and file-name cast members as the other format classes.
 */
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Formats
{
    [ComVisible(false)]
    public partial class TextualFormats : DocumentFormatBase
    {
        /// <summary>
        /// The html extension string is also used by EmailFormats.Html, so the class whose lookup
        /// is called decides which entry comes back.
        /// </summary>
        public static readonly TextualFormats Html = new TextualFormats(1, "HyperText Markup Language (HTML)", "text/html", "html");

        public static readonly TextualFormats Xml = new TextualFormats(2, "eXtensible Markup Language (XML)", "text/xml", "xml");

        public static readonly TextualFormats Txt = new TextualFormats(3, "Plain Text (TXT)", "text/plain", "txt");

        public static readonly TextualFormats Md = new TextualFormats(4, "Markdown Document (MD)", "text/markdown", "md");

        public static readonly TextualFormats Json = new TextualFormats(5, "JavaScript Object Notation (JSON)", "application/json", "json");

        /// <summary>
        /// Shares the mhtml extension string with EmailFormats.Mhtml but carries message/rfc822
        /// instead of application/octet-stream. The media type therefore depends on which class
        /// resolves the name.
        /// </summary>
        public static readonly TextualFormats Mhtml = new TextualFormats(6, "MIME encapsulation of aggregate HTML documents (MIME HTML)", "message/rfc822", "mhtml");

        public static readonly TextualFormats Chm = new TextualFormats(7, "Microsoft Compiled HTML Help (Compiled HTML)", "application/vnd.ms-htmlhelp", "chm");

        public static IEnumerable<TextualFormats> All
        {
            get { return GetAll<TextualFormats>(); }
        }

        public static TextualFormats FromExtension(string extension)
        {
            return FromExtension<TextualFormats>(extension);
        }

        /// <summary>
        /// "page.html" reduces to "html" and is looked up with TextualFormats as the type argument.
        /// A null argument throws ArgumentNullException.
        /// </summary>
        public static explicit operator TextualFormats(string extension)
        {
            if (extension == null) { throw new System.ArgumentNullException("extension"); }
            return FromExtension<TextualFormats>(extension.Split('.').Last());
        }
    }
}
