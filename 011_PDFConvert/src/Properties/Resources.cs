using System.Drawing;
using System.IO;

namespace PDFConvert.Properties
{
    /// <summary>
    /// The program's bitmaps, embedded from Resource/.
    /// </summary>
    public static class Resources
    {
        public static Bitmap logo_40 => Load("logo_40.png");

        /// <summary>
        /// The picture the watermark preview shows before a page is rendered.
        /// </summary>
        public static Bitmap tupian => Load("tupian.png");

        private static Bitmap Load(string name)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("PDFConvert.Resource." + name))
            using (Bitmap bitmap = new Bitmap(stream))
                return new Bitmap(bitmap);
        }
    }
}
