/*
 * Lists twelve presentation formats as static instances, exposed through All, FromExtension and an
 * explicit cast that keeps only the text after a file name's last dot. Ids run from 1 to 12, but
 * the fields are not declared in id order: Ppt, with id 2, comes before Ppt95, with id 1. So
 * nothing should assume All yields ids in ascending order. Four binary entries share the
 * application/vnd.ms-powerpoint media-type string.
 */
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Formats
{
    [ComVisible(false)]
    public partial class PresentationFormats : DocumentFormatBase
    {
        public static readonly PresentationFormats Ppt = new PresentationFormats(2, "Microsoft PowerPoint 97-2003 Presentation (PPT)", "application/vnd.ms-powerpoint", "ppt");

        /// <summary>
        /// Its extension string is "ppt95". A file named "deck.ppt" reduces to "ppt", which is
        /// Ppt's extension string, not this one's.
        /// </summary>
        public static readonly PresentationFormats Ppt95 = new PresentationFormats(1, "Microsoft PowerPoint 95 Presentation (PPT)", "application/vnd.ms-powerpoint", "ppt95");

        public static readonly PresentationFormats Pptx = new PresentationFormats(3, "Microsoft Office Open XML PresentationML Macro-Free Document (PPTX)", "application/vnd.openxmlformats-officedocument.presentationml.presentation", "pptx");

        public static readonly PresentationFormats Pptm = new PresentationFormats(4, "Microsoft Office Open XML PresentationML Macro-Enabled Document (PPTM)", "application/vnd.ms-powerpoint.presentation.macroEnabled.12", "pptm");

        public static readonly PresentationFormats Pps = new PresentationFormats(5, "Microsoft PowerPoint 97-2003 SlideShow (PPS)", "application/vnd.ms-powerpoint", "pps");

        public static readonly PresentationFormats Ppsx = new PresentationFormats(6, "Microsoft Office Open XML PresentationML Macro-Free SlideShow (PPSX)", "application/vnd.openxmlformats-officedocument.presentationml.slideshow", "ppsx");

        public static readonly PresentationFormats Ppsm = new PresentationFormats(7, "Microsoft Office Open XML PresentationML Macro-Enabled SlideShow (PPSM)", "application/vnd.ms-powerpoint.slideshow.macroEnabled.12", "ppsm");

        public static readonly PresentationFormats Pot = new PresentationFormats(8, "Microsoft PowerPoint 97-2003 Presentation Template (POT)", "application/vnd.ms-powerpoint", "pot");

        public static readonly PresentationFormats Potx = new PresentationFormats(9, "Microsoft Office Open XML PresentationML Macro-Free Template (POTX)", "application/vnd.openxmlformats-officedocument.presentationml.template", "potx");

        public static readonly PresentationFormats Potm = new PresentationFormats(10, "Microsoft Office Open XML PresentationML Macro-Enabled Template (POTM)", "application/vnd.ms-powerpoint.template.macroEnabled.12", "potm");

        public static readonly PresentationFormats Odp = new PresentationFormats(11, "OpenDocument Presentation (ODP)", "application/vnd.oasis.opendocument.presentation", "odp");

        public static readonly PresentationFormats Otp = new PresentationFormats(12, "OpenDocument Presentation template (OTP)", "application/vnd.oasis.opendocument.presentation-template", "otp");

        /// <summary>
        /// Each read runs a fresh reflection query through GetAll.
        /// </summary>
        public static IEnumerable<PresentationFormats> All
        {
            get { return GetAll<PresentationFormats>(); }
        }

        public static PresentationFormats FromExtension(string extension)
        {
            return FromExtension<PresentationFormats>(extension);
        }

        /// <summary>
        /// For "talk.final.pptx" the split yields "talk", "final" and "pptx", and only "pptx" is
        /// looked up. A null argument throws ArgumentNullException.
        /// </summary>
        public static explicit operator PresentationFormats(string extension)
        {
            if (extension == null) { throw new System.ArgumentNullException("extension"); }
            return FromExtension<PresentationFormats>(extension.Split('.').Last());
        }
    }
}
