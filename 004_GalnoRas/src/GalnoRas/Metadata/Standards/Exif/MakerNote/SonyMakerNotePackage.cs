/*
 * Holds a Sony header as a named "SonyHeader" value rather than as a tag, written only through the
 * internal SetHeader. It also reads tag 45088 as ASCII text.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats;
using GalnoRas.Metadata.Formats.Image;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Exif.MakerNote
{
    [ComVisible(false)]
    public sealed class SonyMakerNotePackage : MakerNotePackage
    {
        public string Header
        {
            get { return GetValue("SonyHeader").ToClass<string>(); }
        }

        internal void SetHeader(string value)
        {
            SetValue("SonyHeader", value);
        }

        public string CreativeStyle
        {
            get { return ReadTagText(45088); }
        }
    }
}
