using System.IO;
using System.Text;

using ZenbeMex.Saving;

namespace ZenbeMex.Layout
{
    internal static class LayoutWriterUtils
    {
        /// <summary>
        /// Renders a box into a CSS string.
        /// </summary>
        /// <param name="box">The box to render.</param>
        /// <param name="options">The save options to apply while rendering.</param>
        /// <returns>The CSS string representing the box.</returns>
        internal static string RenderBoxToCss(NRa box, HtmlSaveOptions options)
        {
            // The writer fills this stream, which is then read back as a string in the save
            // encoding.
            MemoryStream stream = new MemoryStream();
            try
            {
                fSa writer = new fSa(stream, options);
                box.NRa1RId(writer);
                // Called before the stream bytes are read so the output is complete.
                writer.j();

                byte[] bytes = lo.f(stream);
                string css = options.Encoding.GetString(bytes);

                return css.Replace(iEb.i(-612404341), iEb.i(-613173230));
            }
            finally
            {
                stream.Dispose();
            }
        }

        internal static void WritePadding(fo writer, int length)
        {
            // Pads with zero bytes up to the next multiple of four; a length of 6 gets 2 bytes, a
            // multiple of four gets none.
            int remainder = length % 4;

            if (remainder == 0)
                return;

            for (int index = 0; index < 4 - remainder; index++)
                writer.i(0);
        }

    }
}
