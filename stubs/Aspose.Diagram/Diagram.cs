// Stands in for the diagram library's Diagram: LibreOffice Draw opens the Visio file (pages, PDF) and poppler's pdftocairo renders page images.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Aspose.Diagram.Saving;
using SaveOptions = Aspose.Diagram.Saving.SaveOptions;
using StandIns;

namespace Aspose.Diagram
{
    public class Diagram
    {
        private static readonly XNamespace DrawNs = "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0";
        private static readonly XNamespace StyleNs = "urn:oasis:names:tc:opendocument:xmlns:style:1.0";
        private static readonly XNamespace FoNs = "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0";

        private readonly byte[] data;
        private readonly string extension;
        private byte[] pdf;

        public Diagram(string fileName) : this(File.ReadAllBytes(fileName), Path.GetExtension(fileName))
        {
        }

        public Diagram(Stream stream) : this(ReadAll(stream), null)
        {
        }

        private Diagram(byte[] data, string extension)
        {
            this.data = data;
            this.extension = string.IsNullOrEmpty(extension) ? GuessExtension(data) : extension.ToLowerInvariant();
            this.Pages = new PageCollection(this.ReadPages());
        }

        public PageCollection Pages { get; private set; }

        public void Save(Stream stream, SaveFileFormat format)
        {
            this.Save(stream, format == SaveFileFormat.PDF ? new SaveOptions(format) : new ImageSaveOptions(format));
        }

        public void Save(string fileName, SaveOptions options)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
                this.Save(fs, options);
        }

        /// <summary>
        /// PDF holds every page; an image holds the page at ImageSaveOptions.PageIndex, at Resolution x Scale pixels per inch.
        /// </summary>
        public void Save(Stream stream, SaveOptions options)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (options == null)
                throw new ArgumentNullException("options");
            byte[] pdfBytes = this.Pdf();
            if (options.SaveFormat == SaveFileFormat.PDF)
            {
                stream.Write(pdfBytes, 0, pdfBytes.Length);
                return;
            }
            ImageSaveOptions image = options as ImageSaveOptions ?? new ImageSaveOptions(options.SaveFormat);
            if (image.PageIndex < 0 || image.PageIndex >= this.Pages.Count)
                throw new ArgumentOutOfRangeException("PageIndex", "The diagram has no page " + image.PageIndex + ".");
            string dir = OfficeTools.NewTempFolder();
            try
            {
                string file = Path.Combine(dir, "diagram.pdf");
                File.WriteAllBytes(file, pdfBytes);
                OfficeTools.PdfPageToImage(file, image.PageIndex, image.SaveFormat == SaveFileFormat.JPEG, image.Resolution * image.Scale, 0, false, stream);
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }

        private byte[] Pdf()
        {
            if (this.pdf == null)
                this.pdf = this.Convert("pdf");
            return this.pdf;
        }

        private byte[] Convert(string format)
        {
            string dir = OfficeTools.NewTempFolder();
            try
            {
                string source = Path.Combine(dir, "diagram" + this.extension);
                File.WriteAllBytes(source, this.data);
                string outDir = Path.Combine(dir, "out");
                Directory.CreateDirectory(outDir);
                return File.ReadAllBytes(OfficeTools.Convert(source, format, outDir));
            }
            finally
            {
                OfficeTools.DeleteFolder(dir);
            }
        }

        /// <summary>
        /// Page names and sizes from the drawing as LibreOffice Draw reads it (flat OpenDocument drawing).
        /// </summary>
        private List<Page> ReadPages()
        {
            XDocument doc;
            using (MemoryStream ms = new MemoryStream(this.Convert("fodg")))
                doc = XDocument.Load(ms);
            Dictionary<string, XElement> layouts = doc.Descendants(StyleNs + "page-layout")
                .ToDictionary(e => (string)e.Attribute(StyleNs + "name"), e => e.Element(StyleNs + "page-layout-properties"));
            Dictionary<string, string> masters = doc.Descendants(StyleNs + "master-page")
                .ToDictionary(e => (string)e.Attribute(StyleNs + "name"), e => (string)e.Attribute(StyleNs + "page-layout-name"));
            List<Page> pages = new List<Page>();
            foreach (XElement page in doc.Descendants(DrawNs + "page"))
            {
                string master = (string)page.Attribute(DrawNs + "master-page-name");
                string layoutName;
                XElement layout = null;
                if (master != null && masters.TryGetValue(master, out layoutName) && layoutName != null)
                    layouts.TryGetValue(layoutName, out layout);
                pages.Add(new Page((string)page.Attribute(DrawNs + "name"),
                    layout == null ? 0 : Inches((string)layout.Attribute(FoNs + "page-width")),
                    layout == null ? 0 : Inches((string)layout.Attribute(FoNs + "page-height"))));
            }
            if (pages.Count == 0)
                throw new InvalidDataException("The file holds no diagram pages.");
            return pages;
        }

        private static double Inches(string length)
        {
            Match m = Regex.Match(length ?? string.Empty, @"^([-0-9.]+)\s*([a-z]*)$");
            if (!m.Success)
                return 0;
            double v = double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            switch (m.Groups[2].Value)
            {
                case "cm": return v / 2.54;
                case "mm": return v / 25.4;
                case "pt": return v / 72;
                case "pc": return v / 6;
                case "px": return v / 96;
                default: return v;
            }
        }

        private static byte[] ReadAll(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// A zip package is .vsdx, a compound file .vsd, XML .vdx.
        /// </summary>
        private static string GuessExtension(byte[] data)
        {
            if (data.Length > 4 && data[0] == 'P' && data[1] == 'K')
                return ".vsdx";
            if (data.Length > 8 && data[0] == 0xD0 && data[1] == 0xCF && data[2] == 0x11 && data[3] == 0xE0)
                return ".vsd";
            return ".vdx";
        }
    }
}
