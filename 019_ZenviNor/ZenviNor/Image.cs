// CAD drawing of the CAD API: LibreOffice Draw opens DXF drawings and PDFsharp lays them on the output page; DWG, which no served package reads, is a plain stand-in whose PDF is an empty page.
namespace ZenviNor
{
    using System;
    using System.IO;
    using System.Text;
    using PdfSharp.Drawing;
    using PdfSharp.Pdf;
    using PdfSharp.Pdf.Content;
    using PdfSharp.Pdf.Content.Objects;
    using PdfSharp.Pdf.IO;
    using StandIns;
    using ZenviNor.ImageOptions;

    public class Image : IDisposable
    {
        private readonly string fileName;
        private readonly bool isDwg;

        private Image(string fileName, bool isDwg)
        {
            this.fileName = fileName;
            this.isDwg = isDwg;
        }

        /// <summary>
        /// Opens a drawing file; a DWG file is told by its "AC10" version mark.
        /// </summary>
        public static Image Load(string filePath)
        {
            byte[] head = new byte[6];
            using (FileStream fs = File.OpenRead(filePath))
                fs.Read(head, 0, head.Length);
            return new Image(filePath, Encoding.ASCII.GetString(head).StartsWith("AC10", StringComparison.Ordinal));
        }

        /// <summary>
        /// Writes the drawing as a one-page PDF laid out by PdfOptions.VectorRasterizationOptions.
        /// </summary>
        public void Save(string filePath, ImageOptionsBase options)
        {
            if (!(options is PdfOptions))
                throw new NotSupportedException("Drawings are saved as PDF only.");
            VectorRasterizationOptions layout = options.VectorRasterizationOptions ?? new VectorRasterizationOptions();
            CadRasterizationOptions cad = layout as CadRasterizationOptions;
            string dir = OfficeTools.NewTempFolder();
            try
            {
                XPdfForm drawing = null;
                XRect bounds = new XRect(0, 0, 595, 842);
                if (!this.isDwg)
                {
                    string source = Path.Combine(dir, "drawing" + Path.GetExtension(this.fileName));
                    File.Copy(this.fileName, source);
                    string pdf = RemovePageBackground(OfficeTools.Convert(source, "pdf", dir));
                    bounds = DrawnBounds(pdf);
                    drawing = XPdfForm.FromFile(pdf);
                }
                double width = layout.PageWidth > 0 ? layout.PageWidth : bounds.Width;
                double height = layout.PageHeight > 0 ? layout.PageHeight : bounds.Height;
                PdfDocument doc = new PdfDocument();
                PdfPage page = doc.AddPage();
                page.Width = XUnit.FromPoint(width);
                page.Height = XUnit.FromPoint(height);
                using (XGraphics g = XGraphics.FromPdfPage(page))
                {
                    int argb = layout.BackgroundColor.ToArgb();
                    if ((argb >> 24 & 0xFF) != 0)
                        g.DrawRectangle(new XSolidBrush(XColor.FromArgb(argb)), 0, 0, width, height);
                    if (drawing != null)
                    {
                        double scale = cad != null && cad.AutomaticLayoutsScaling ? Math.Min(width / bounds.Width, height / bounds.Height) : 1;
                        double x = (width - bounds.Width * scale) / 2 - bounds.X * scale;
                        double y = (height - bounds.Height * scale) / 2 - bounds.Y * scale;
                        g.DrawImage(drawing, x, y, drawing.PointWidth * scale, drawing.PointHeight * scale);
                        drawing.Dispose();
                    }
                }
                doc.Save(filePath);
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// LibreOffice paints the page white before the drawing (the first q..Q group, a white fill); without it the
        /// drawing can go on any background.
        /// </summary>
        private static string RemovePageBackground(string pdf)
        {
            PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Modify);
            PdfPage page = doc.Pages[0];
            CSequence content = ContentReader.ReadContent(page);
            int start = -1, end = -1, depth = 0;
            bool whiteFill = false, other = false;
            for (int i = 0; i < content.Count && end < 0; i++)
            {
                COperator op = content[i] as COperator;
                if (op == null)
                    continue;
                if (op.Name == "q" && depth++ == 0 && start < 0)
                    start = i;
                else if (op.Name == "Q" && --depth == 0 && start >= 0)
                    end = i;
                else if (start >= 0 && op.Name == "rg")
                    whiteFill = op.Operands.Count == 3 && IsOne(op.Operands[0]) && IsOne(op.Operands[1]) && IsOne(op.Operands[2]);
                else if (start >= 0 && (op.Name == "S" || op.Name == "Do" || op.Name == "Tj" || op.Name == "TJ" || op.Name == "BT"))
                    other = true;
            }
            if (start < 0 || end < 0 || !whiteFill || other)
                return pdf;
            for (int i = end; i >= start; i--)
                content.RemoveAt(i);
            page.Contents.ReplaceContent(content);
            string result = Path.Combine(Path.GetDirectoryName(pdf), "drawing-clear.pdf");
            doc.Save(result);
            return result;
        }

        private static bool IsOne(CObject operand)
        {
            CInteger i = operand as CInteger;
            CReal r = operand as CReal;
            return i != null ? i.Value == 1 : r != null && r.Value == 1;
        }

        /// <summary>
        /// The box around what is drawn on the page, in points from the top left, found on a transparent rendering at 72 dpi.
        /// </summary>
        private static XRect DrawnBounds(string pdf)
        {
            using (MemoryStream png = new MemoryStream())
            {
                OfficeTools.PdfPageToImage(pdf, 0, false, 72, 0, true, png);
                png.Position = 0;
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(png))
                {
                    int left = bmp.Width, top = bmp.Height, right = -1, bottom = -1;
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            if (bmp.GetPixel(x, y).A == 0)
                                continue;
                            left = Math.Min(left, x);
                            right = Math.Max(right, x);
                            top = Math.Min(top, y);
                            bottom = Math.Max(bottom, y);
                        }
                    }
                    if (right < 0)
                        return new XRect(0, 0, bmp.Width, bmp.Height);
                    return new XRect(left, top, right - left + 1, bottom - top + 1);
                }
            }
        }
    }
}
