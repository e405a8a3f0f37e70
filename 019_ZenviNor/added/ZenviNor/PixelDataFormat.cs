namespace ZenviNor
{
    /// <summary>
    /// How the pixels of raw image data are laid out; for now only the bits a pixel takes.
    /// </summary>
    public sealed class PixelDataFormat
    {
        public static readonly PixelDataFormat Rgb32Bpp = new PixelDataFormat(32);

        private readonly int bitsPerPixel;

        private PixelDataFormat(int bitsPerPixel)
        {
            this.bitsPerPixel = bitsPerPixel;
        }

        public int BitsPerPixel
        {
            get { return this.bitsPerPixel; }
        }
    }
}
