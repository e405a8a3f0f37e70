/*
 * Exposes a TIFF tag's text by casting its property's raw value to string.
 */
namespace GalnoRas.Metadata.Formats.Image;

using System.Runtime.InteropServices;

[ComVisible(false)]
public sealed class TiffAsciiTag : TiffTag
{
    public string TagValue
    {
        get { return (string)Value.RawValue; }
    }
}
