/*
 * Sensing methods start at 1 and skip 6, so Trilinearsensor is 7 and Colorsequentiallinear is 8.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifSensingMethod
    {
        Notdefined = 1,

        OneChipColorArea,

        TwoChipColorArea,

        ThreeChipColorArea,

        Colorsequentialarea,

        Trilinearsensor = 7,

        Colorsequentiallinear
    }
}
