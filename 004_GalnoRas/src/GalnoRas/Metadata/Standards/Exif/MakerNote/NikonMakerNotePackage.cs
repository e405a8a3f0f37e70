/*
 * Exposes Nikon maker-note entries as read-only strings. Each property reads one numeric tag, 3
 * through 9, as ASCII text through the inherited ReadTagText.
 */
using GalnoRas.Metadata.Formats.Image;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Exif.MakerNote
{
    [ComVisible(false)]
    public sealed class NikonMakerNotePackage : MakerNotePackage
    {
        /// <summary>
        /// The numbers are maker-note tag IDs that go unchanged to ReadTagText. None of these
        /// properties has a setter.
        /// </summary>
        public string ColorMode
        {
            get { return ReadTagText(3); }
        }

        public string Quality
        {
            get { return ReadTagText(4); }
        }

        public string WhiteBalance
        {
            get { return ReadTagText(5); }
        }

        public string Sharpness
        {
            get { return ReadTagText(6); }
        }

        public string FocusMode
        {
            get { return ReadTagText(7); }
        }

        public string FlashSetting
        {
            get { return ReadTagText(8); }
        }

        public string FlashType
        {
            get { return ReadTagText(9); }
        }
    }
}
