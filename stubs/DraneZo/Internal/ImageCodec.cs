// Stand-in helper: decodes, replaces and recompresses PDF image XObjects (PDFsharp objects, System.Drawing pixels).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Filters;

namespace DraneZo
{
    internal static class ImageCodec
    {
        /// <summary>
        /// JPEG (DCTDecode) images as they are; otherwise 8-bit gray, RGB, CMYK or indexed samples, and 1-bit gray.
        /// </summary>
        internal static Bitmap Decode(PdfDictionary image)
        {
            // Unpacking the samples takes the filters off the stream, so it works on a copy.
            image = image.Clone();
            if (Filters(image).Contains("/DCTDecode"))
            {
                using (MemoryStream ms = new MemoryStream(image.Stream.Value))
                using (System.Drawing.Image jpeg = System.Drawing.Image.FromStream(ms))
                    return new Bitmap(jpeg);
            }
            int width = image.Elements.GetInteger("/Width");
            int height = image.Elements.GetInteger("/Height");
            int bits = image.Elements.GetInteger("/BitsPerComponent");
            if (bits == 0)
                bits = 8;
            byte[] samples = image.Stream.TryUnfilter() ? image.Stream.Value : image.Stream.UnfilteredValue;
            PdfItem space = image.Elements.GetValue("/ColorSpace");
            int components;
            byte[] palette = null;
            int paletteComponents = 0;
            string name = SpaceName(space, out components);
            if (name == "/Indexed")
            {
                PdfArray indexed = (PdfArray)space;
                SpaceName(indexed.Elements.GetObject(1), out paletteComponents);
                PdfItem lookup = indexed.Elements[3];
                if (lookup is PdfReference)
                    lookup = ((PdfReference)lookup).Value;
                palette = lookup is PdfString ? ((PdfString)lookup).Value.Select(c => (byte)c).ToArray()
                    : ((PdfDictionary)lookup).Stream.UnfilteredValue;
                components = 1;
            }
            if (bits != 8 && !(bits == 1 && components == 1))
                throw new NotSupportedException("Images of " + bits + "-bit samples are not supported.");
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] row = new byte[data.Stride];
            int rowBytes = bits == 1 ? (width + 7) / 8 : width * components;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int r, g, b;
                    if (bits == 1)
                    {
                        int bit = (samples[y * rowBytes + x / 8] >> (7 - x % 8)) & 1;
                        r = g = b = palette != null ? palette[bit * paletteComponents] : bit * 255;
                    }
                    else
                    {
                        int i = y * rowBytes + x * components;
                        if (palette != null)
                            Color(palette, samples[i] * paletteComponents, paletteComponents, out r, out g, out b);
                        else
                            Color(samples, i, components, out r, out g, out b);
                    }
                    row[x * 3] = (byte)b;
                    row[x * 3 + 1] = (byte)g;
                    row[x * 3 + 2] = (byte)r;
                }
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        /// <summary>
        /// Rewrites the image XObject with the new picture: Flate-compressed RGB, with a soft mask when it has alpha.
        /// </summary>
        internal static void Replace(PdfDocument pdf, PdfDictionary image, byte[] picture)
        {
            using (MemoryStream ms = new MemoryStream(picture))
            using (System.Drawing.Image source = System.Drawing.Image.FromStream(ms))
            using (Bitmap bitmap = new Bitmap(source))
            {
                int width = bitmap.Width, height = bitmap.Height;
                byte[] rgb = new byte[width * height * 3];
                byte[] alpha = new byte[width * height];
                bool transparent = false;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        System.Drawing.Color c = bitmap.GetPixel(x, y);
                        int i = y * width + x;
                        rgb[i * 3] = c.R;
                        rgb[i * 3 + 1] = c.G;
                        rgb[i * 3 + 2] = c.B;
                        alpha[i] = c.A;
                        transparent |= c.A != 255;
                    }
                }
                FlateDecode flate = new FlateDecode();
                foreach (string key in new[] { "/DecodeParms", "/Decode", "/Mask", "/ImageMask", "/SMask", "/Filter" })
                    image.Elements.Remove(key);
                image.Elements.SetInteger("/Width", width);
                image.Elements.SetInteger("/Height", height);
                image.Elements.SetName("/ColorSpace", "/DeviceRGB");
                image.Elements.SetInteger("/BitsPerComponent", 8);
                image.Elements.SetName("/Filter", "/FlateDecode");
                image.Stream.Value = flate.Encode(rgb, PdfFlateEncodeMode.Default);
                if (transparent)
                {
                    PdfDictionary mask = new PdfDictionary(pdf);
                    mask.Elements.SetName("/Type", "/XObject");
                    mask.Elements.SetName("/Subtype", "/Image");
                    mask.Elements.SetInteger("/Width", width);
                    mask.Elements.SetInteger("/Height", height);
                    mask.Elements.SetName("/ColorSpace", "/DeviceGray");
                    mask.Elements.SetInteger("/BitsPerComponent", 8);
                    mask.Elements.SetName("/Filter", "/FlateDecode");
                    mask.CreateStream(flate.Encode(alpha, PdfFlateEncodeMode.Default));
                    pdf.Internals.AddObject(mask);
                    image.Elements["/SMask"] = mask.Reference;
                }
            }
        }

        /// <summary>
        /// Re-encodes the images of the document as RGB JPEG at the given quality, first scaled down to maxResolution
        /// pixels per inch of page width when that is set: JPEG images, and images of 8-bit samples PDFsharp can
        /// unpack; stencil masks and images with a colour-key mask or decode array stay. An image is kept when the
        /// new data is not smaller.
        /// </summary>
        internal static void Recompress(Document doc, int quality, int maxResolution)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
            HashSet<PdfDictionary> done = new HashSet<PdfDictionary>();
            foreach (Page page in doc.PageList)
            {
                double inches = page.Rect.Width / 72;
                foreach (XImage image in page.Resources.Images.All())
                {
                    PdfDictionary dict = image.Dictionary;
                    if (!done.Add(dict) || !Recodable(dict))
                        continue;
                    using (Bitmap jpeg = Decode(dict))
                    {
                        int width = jpeg.Width, height = jpeg.Height;
                        if (maxResolution > 0 && width > maxResolution * inches)
                        {
                            width = Math.Max(1, (int)(maxResolution * inches));
                            height = Math.Max(1, height * width / jpeg.Width);
                        }
                        using (Bitmap scaled = new Bitmap(jpeg, width, height))
                        using (MemoryStream result = new MemoryStream())
                        {
                            scaled.Save(result, codec, parameters);
                            if (result.Length >= dict.Stream.Value.Length)
                                continue;
                            dict.Stream.Value = result.ToArray();
                            dict.Elements.Remove("/DecodeParms");
                            dict.Elements.SetName("/Filter", "/DCTDecode");
                            dict.Elements.SetName("/ColorSpace", "/DeviceRGB");
                            dict.Elements.SetInteger("/Width", width);
                            dict.Elements.SetInteger("/Height", height);
                        }
                    }
                }
            }
        }

        private static bool Recodable(PdfDictionary image)
        {
            int components;
            if (image.Elements.GetBoolean("/ImageMask") || image.Elements.ContainsKey("/Mask") || image.Elements.ContainsKey("/Decode")
                || new[] { "/Separation", "/DeviceN", "/Lab", "/Pattern" }.Contains(SpaceName(image.Elements.GetValue("/ColorSpace"), out components)))
                return false;
            return Filters(image).SequenceEqual(new[] { "/DCTDecode" }) || (image.Elements.GetInteger("/BitsPerComponent") == 8 && image.Clone().Stream.TryUnfilter());
        }

        private static List<string> Filters(PdfDictionary image)
        {
            PdfItem filter = image.Elements.GetValue("/Filter");
            List<string> names = new List<string>();
            if (filter is PdfName)
                names.Add(((PdfName)filter).Value);
            else if (filter is PdfArray)
            {
                foreach (PdfItem item in ((PdfArray)filter).Elements)
                    names.Add(item.ToString());
            }
            return names;
        }

        private static string SpaceName(PdfItem space, out int components)
        {
            if (space is PdfReference)
                space = ((PdfReference)space).Value;
            string name = space is PdfName ? ((PdfName)space).Value : space is PdfArray ? ((PdfArray)space).Elements[0].ToString() : "/DeviceGray";
            switch (name)
            {
                case "/DeviceRGB":
                case "/CalRGB":
                    components = 3;
                    break;
                case "/DeviceCMYK":
                    components = 4;
                    break;
                case "/ICCBased":
                    components = ((PdfArray)space).Elements.GetDictionary(1).Elements.GetInteger("/N");
                    break;
                default:
                    components = 1;
                    break;
            }
            return name;
        }

        private static void Color(byte[] samples, int i, int components, out int r, out int g, out int b)
        {
            if (components >= 4)
            {
                int k = 255 - samples[i + 3];
                r = (255 - samples[i]) * k / 255;
                g = (255 - samples[i + 1]) * k / 255;
                b = (255 - samples[i + 2]) * k / 255;
            }
            else if (components == 3)
            {
                r = samples[i];
                g = samples[i + 1];
                b = samples[i + 2];
            }
            else
                r = g = b = samples[i];
        }
    }
}
