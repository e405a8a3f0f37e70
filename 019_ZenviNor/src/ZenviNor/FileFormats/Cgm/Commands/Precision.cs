/*
 * Precision choices numbered implicitly 0 to 3; Floating_32 is the default.
 */
namespace ZenviNor.FileFormats.Cgm.Commands
{
    public enum Precision
    {
        Floating_32,
        Floating_64,
        Fixed_32,
        Fixed_64
    }
}
