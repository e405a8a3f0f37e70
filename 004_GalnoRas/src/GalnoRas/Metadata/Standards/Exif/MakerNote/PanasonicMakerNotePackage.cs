/*
 * Exposes four Panasonic maker-note entries, tags 81 through 84, as read-only ASCII strings
 * through ReadTagText. Unlike the other vendor packages here, this class is not sealed.
 */
using GalnoRas.Metadata.Formats.Image;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Exif.MakerNote
{
    [ComVisible(false)]
    public class PanasonicMakerNotePackage : MakerNotePackage
    {
        public string LensType
        {
            get { return ReadTagText(81); }
        }

        public string LensSerialNumber
        {
            get { return ReadTagText(82); }
        }

        public string AccessoryType
        {
            get { return ReadTagText(83); }
        }

        public string AccessorySerialNumber
        {
            get { return ReadTagText(84); }
        }
    }
}
