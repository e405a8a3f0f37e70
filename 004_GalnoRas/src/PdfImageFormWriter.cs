/*
 * Writes an image into PostScript output as a reusable form. It writes the encoded image data as a
 * named ASCII85 stream, then emits a form dictionary whose PaintProc rereads that data and draws
 * it. All output goes through the writer owned by the entry writer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class PdfImageFormWriter
{
    [IndexAttribute]
    private readonly SortedEntryWriter entryWriter;

    internal PdfImageFormWriter(SortedEntryWriter entryWriter)
    {
        this.entryWriter = entryWriter;
    }

    internal string WriteForm(ImageEncoder image)
    {
        int index = entryWriter.NextValue();
        string dataName = string.Format("ImageData{0}", index);
        string formName = string.Format("ImageForm{0}", index);
        using (var buffer = new MemoryStream())
        {
            try
            {
                image.WriteImage(buffer);
            }
            catch
            {
                // If writing the image fails, an encoder for a blank image is swapped in so a form
                // is still produced; the buffer is emptied first to drop any partial output.
                image = ImageEncoder.CreateForImage(entryWriter, ImageDecoder.GetBlankImage(), null);
                buffer.SetLength(0);
                image.WriteImage(buffer);
            }

            // When the image supplies a filter, the bytes pass through it before being written,
            // and the filter is passed along with the data.
            var filter = image.CreateFilter();
            byte[] data;
            if (filter != null)
            {
                using (var encoded = new MemoryStream())
                {
                    filter.Encode(encoded).Write(buffer.ToArray(), 0, (int)buffer.Length);
                    data = StreamUtils.ReadAllBytes(encoded);
                }
            }
            else
            {
                data = StreamUtils.ReadAllBytes(buffer);
            }

            GetWriter().WriteAscii85Stream(data, filter, dataName);
        }

        GetWriter().WriteFormatted("/{0}", formName);
        GetWriter().BeginDictionary();
        GetWriter().WriteEntry("/FormType", 1);
        GetWriter().WriteEntry("/BBox", new RectangleF(0F, 0F, image.GetImageInfo().GetWidth(), image.GetImageInfo().GetHeight()));
        GetWriter().WriteEntry("/Matrix", new TransformMatrix());
        GetWriter().WriteRaw("/PaintProc", BuildPaintProc(image, dataName));
        GetWriter().EndDictionary();
        GetWriter().WriteRaw("def");
        return formName;
    }

    private static string BuildPaintProc(ImageEncoder image, string dataName)
    {
        var proc = new StringBuilder();
        proc.AppendLine("{");
        // PostScript calls PaintProc with the form dictionary on the stack, which is discarded
        // here; rewinding the data to position 0 lets the form be painted more than once.
        proc.AppendLine("pop");
        proc.AppendFormat("{0} 0 setfileposition", dataName);
        proc.AppendLine();
        proc.AppendLine("save");
        proc.AppendFormat("{0} {1} scale", NumberFormatter.Format(image.GetImageInfo().GetWidth()), NumberFormatter.Format(image.GetImageInfo().GetHeight()));
        proc.AppendLine();
        // The object casts force a reference comparison, so only that exact CMYK instance takes
        // the branch that builds an indexed DeviceRGB space: 4 palette entries give hival 3 and
        // three hex bytes per entry.
        if ((object)image.GetColorSpace() == (object)ColorSpace3.GetCmykSpace())
        {
            proc.AppendFormat("[ /Indexed /DeviceRGB {0} ", image.GetPalette().Length - 1);
            proc.Append('<');
            for (int i = 0; i < image.GetPalette().Length; i++)
            {
                proc.AppendFormat("{0:X2}", image.GetPalette()[i].GetRed());
                proc.AppendFormat("{0:X2}", image.GetPalette()[i].GetGreen());
                proc.AppendFormat("{0:X2}", image.GetPalette()[i].GetBlue());
                proc.Append(' ');
            }

            proc.Append('>');
            proc.AppendLine("] setcolorspace");
        }
        else
        {
            proc.AppendFormat("{0} ", image.GetColorSpace().GetName());
            proc.AppendLine("setcolorspace");
        }

        proc.Append("<<");
        proc.AppendLine("/ImageType 1");
        // Keys run together, as in "/Width 10/Height 20", which PostScript parses because each
        // name starts with a slash; the image matrix maps the samples onto the unit square that
        // the earlier scale stretches to pixel size.
        proc.AppendFormat("/Width {0}", image.GetImageInfo().GetWidth());
        proc.AppendFormat("/Height {0}", image.GetImageInfo().GetHeight());
        proc.AppendFormat("/ImageMatrix [ {0} 0 0 {1} 0 0 ]", image.GetImageInfo().GetWidth(), image.GetImageInfo().GetHeight());
        proc.AppendFormat("/DataSource {0}", dataName);
        proc.AppendFormat("/BitsPerComponent {0}", image.GetBitsPerComponent());
        if ((object)image.GetColorSpace() == (object)ColorSpace3.GetCmykSpace())
        {
            proc.AppendLine();
            // With 8 bits per component, the decode range is [0 255], one pair for the single
            // index component.
            proc.AppendFormat("/Decode [0 {0}]", Math.Pow(2, image.GetBitsPerComponent()) - 1);
        }
        else
        {
            proc.AppendLine("/Decode [0 1 0 1 0 1]");
        }

        proc.AppendLine(">>");
        proc.AppendLine("image");
        proc.AppendLine("restore");
        proc.AppendLine("} bind");
        return proc.ToString();
    }

    private PostScriptWriter2 GetWriter()
    {
        return entryWriter.GetOwner();
    }
}
