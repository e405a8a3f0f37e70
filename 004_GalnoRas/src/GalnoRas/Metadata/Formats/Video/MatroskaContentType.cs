/*
 * Int content kinds numbered implicitly, from Undefined at 0 to Video3D at 3.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum MatroskaContentType : int
    {
        Undefined = 0,
        Audio,
        Video,
        Video3D
    }
}
