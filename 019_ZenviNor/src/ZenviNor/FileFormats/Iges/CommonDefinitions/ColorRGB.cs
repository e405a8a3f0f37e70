/*
 * Immutable RGB colour with one byte per channel; the readonly fields are set only by the
 * constructor or zeroed by default.
 */
namespace ZenviNor.FileFormats.Iges.CommonDefinitions
{
    public struct ColorRGB
    {
        public readonly byte Red;

        public readonly byte Green;

        public readonly byte Blue;

        public ColorRGB(byte red, byte green, byte blue)
        {
            this.Red = red;
            this.Green = green;
            this.Blue = blue;
        }
    }
}
