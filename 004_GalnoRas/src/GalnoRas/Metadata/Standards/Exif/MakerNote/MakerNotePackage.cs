/*
 * Base for the vendor maker-note packages. ReadTagText casts a raw numeric tag ID to TiffTagID and
 * returns that tag's ASCII value.
 */
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Exif.MakerNote;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Exif.MakerNote
{
    [ComVisible(false)]
    public abstract class MakerNotePackage : ExifDictionaryBasePackage
    {
        internal string ReadTagText(ushort tagID)
        {
            return GetAsciiValue((TiffTagID)tagID);
        }
    }
}
