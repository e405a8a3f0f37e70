/*
 * Uint target levels in steps of ten, declared from Collection at 70 down to Shot at 10, with
 * Undefined at 0.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum MatroskaTargetTypeValue : uint
    {
        Undefined = 0,
        Collection = 70,
        Edition = 60,
        Album = 50,
        Part = 40,
        Track = 30,
        Subtrack = 20,
        Shot = 10
    }
}
