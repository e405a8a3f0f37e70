/*
 * Lists twelve email-related formats with ids 1 to 12 as static instances. All enumerates them,
 * and FromExtension or the explicit cast finds one by extension; the cast first reduces a file
 * name to its last dot-separated segment. Several entries share the media-type string
 * application/octet-stream, so only the id and extension tell those apart.
 */
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Formats
{
    [ComVisible(false)]
    public partial class EmailFormats : DocumentFormatBase
    {
        public static readonly EmailFormats Tnef = new EmailFormats(1, "Transport Neutral Encapsulation Format (TNEF)", "application/vnd.ms-tnef", "tnef");

        public static readonly EmailFormats Eml = new EmailFormats(2, "Microsoft developed the Electronic Mail (EML)", "application/vnd.sealed.eml", "eml");

        public static readonly EmailFormats Emlx = new EmailFormats(3, "Apple Mail (EMLX)", "application/octet-stream", "emlx");

        public static readonly EmailFormats Msg = new EmailFormats(4, "Outlook Item (.msg) File Format", "application/octet-stream", "msg");

        /// <summary>
        /// The html extension string also appears on TextualFormats.Html. Which entry comes back
        /// depends on the class whose FromExtension or cast is used.
        /// </summary>
        public static readonly EmailFormats Html = new EmailFormats(5, "HTML (HyperText Markup Language) is the extension for web pages created for display in browsers.", "application/octet-stream", "html");

        /// <summary>
        /// The mhtml extension string is shared with TextualFormats.Mhtml, which carries a
        /// different media-type string.
        /// </summary>
        public static readonly EmailFormats Mhtml = new EmailFormats(6, "Web page archive format which saves the HTML code and associated resources in a single file.", "application/octet-stream", "mhtml");

        public static readonly EmailFormats Ics = new EmailFormats(7, "The Internet Calendaring and Scheduling Core Object Specification (iCalendar) is an internet standard (RFC 2445) for exchanging and deploying the calendaring events and scheduling.", "text/calendar", "ics");

        public static readonly EmailFormats Vcf = new EmailFormats(8, "vCard, also known as VCF (Virtual Contact File), is a file format standard for electronic business cards.", "text/vcard", "vcf");

        public static readonly EmailFormats Pst = new EmailFormats(9, "Personal Storage Table", "application/vnd.ms-outlook", "pst");

        public static readonly EmailFormats Mbox = new EmailFormats(10, "MBox file format is a generic term that represents a container for collection of electronic mail messages.", "application/mbox", "mbox");

        public static readonly EmailFormats Oft = new EmailFormats(11, "Files with .oft extension are template files that are created using Microsoft Outlook.", "application/octet-stream", "oft");

        public static readonly EmailFormats Ost = new EmailFormats(12, "Offline Storage Table", "application/octet-stream", "ost");


        /// <summary>
        /// Each read runs a fresh reflection query through GetAll.
        /// </summary>
        public static IEnumerable<EmailFormats> All
        {
            get { return GetAll<EmailFormats>(); }
        }

        public static EmailFormats FromExtension(string extension)
        {
            return FromExtension<EmailFormats>(extension);
        }

        /// <summary>
        /// For "inbox.backup.pst" the split gives three segments, and only the last one, "pst", is
        /// looked up. A null argument throws ArgumentNullException.
        /// </summary>
        public static explicit operator EmailFormats(string extension)
        {
            if (extension == null) { throw new System.ArgumentNullException("extension"); }
            return FromExtension<EmailFormats>(extension.Split('.').Last());
        }
    }
}
