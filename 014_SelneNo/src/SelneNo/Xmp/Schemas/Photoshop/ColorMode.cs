/*
 * Photoshop colour modes stored in one byte; the values 5 and 6 are not defined.
 */
namespace SelneNo.Xmp.Schemas.Photoshop
{
    public enum ColorMode : byte
    {
        Bitmap = 0,
        GrayScale = 1,
        IndexedColor = 2,
        Rgb = 3,
        Cmyk = 4,
        MultiChannel = 7,
        Duotone = 8,
        LabColor = 9
    }
}
