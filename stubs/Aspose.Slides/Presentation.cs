// Stand-in for Aspose.Slides' Presentation: the deck is kept as a .pptx package (DocumentFormat.OpenXml); LibreOffice headless loads other formats and writes PDF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Slides.Export;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides
{
    public class Presentation : IDisposable
    {
        private MemoryStream _data;
        private string _renderFolder;
        private string _renderedPdf;
        private readonly Dictionary<SlideMasterPart, SlideMasterPart> _importedMasters = new Dictionary<SlideMasterPart, SlideMasterPart>();

        internal PresentationDocument Package;

        /// <summary>
        /// An empty presentation: no slides, 10 x 7.5 inch slide size.
        /// </summary>
        public Presentation()
        {
            MemoryStream ms = new MemoryStream();
            using (PresentationDocument doc = PresentationDocument.Create(ms, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                doc.AddPresentationPart().Presentation = new P.Presentation(
                    new P.SlideMasterIdList(),
                    new P.SlideIdList(),
                    new P.SlideSize { Cx = 9144000, Cy = 6858000 },
                    new P.NotesSize { Cx = 6858000, Cy = 9144000 });
            }
            Open(ms.ToArray());
        }

        public Presentation(string path)
            : this(path, null)
        {
        }

        public Presentation(string path, LoadOptions options)
        {
            Open(Load(File.ReadAllBytes(path), Path.GetExtension(path)));
        }

        /// <summary>
        /// Reads the presentation from the start of the stream.
        /// </summary>
        public Presentation(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            if (stream.CanSeek)
                stream.Position = 0;
            stream.CopyTo(ms);
            Open(Load(ms.ToArray(), null));
        }

        public SlideCollection Slides
        {
            get { return new SlideCollection(this); }
        }

        public SlideSize SlideSize
        {
            get { return new SlideSize(Package.PresentationPart.Presentation.SlideSize); }
        }

        public void Save(string fname, SaveFormat format)
        {
            byte[] bytes = GetBytes(format);
            File.WriteAllBytes(fname, bytes);
        }

        public void Save(Stream stream, SaveFormat format)
        {
            byte[] bytes = GetBytes(format);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            if (Package != null)
                Package.Dispose();
            Package = null;
            Office.DeleteFolder(_renderFolder);
        }

        /// <summary>
        /// A .pptx package is taken as it is; other formats (.ppt, .pps, .odp) go through LibreOffice first.
        /// </summary>
        private static byte[] Load(byte[] bytes, string extension)
        {
            if (bytes.Length == 0)
                throw new InvalidDataException("The file is empty: it holds no presentation.");
            if (bytes.Length > 4 && bytes[0] == 'P' && bytes[1] == 'K')
                return bytes;
            if (PresentationInfo.IsEncryptedPackage(bytes))
                throw new InvalidDataException("The presentation is encrypted and cannot be opened.");

            string dir = Office.NewTempFolder();
            try
            {
                string input = Path.Combine(dir, "presentation" + (string.IsNullOrEmpty(extension) ? ".ppt" : extension));
                File.WriteAllBytes(input, bytes);
                return File.ReadAllBytes(Office.Convert(input, "pptx"));
            }
            finally
            {
                Office.DeleteFolder(dir);
            }
        }

        private void Open(byte[] pptx)
        {
            _data = new MemoryStream();
            _data.Write(pptx, 0, pptx.Length);
            _data.Position = 0;
            Package = PresentationDocument.Open(_data, true);
        }

        private byte[] GetBytes(SaveFormat format)
        {
            Package.Save();
            if (format == SaveFormat.Pptx)
                return _data.ToArray();

            string dir = Office.NewTempFolder();
            try
            {
                string input = Path.Combine(dir, "presentation.pptx");
                File.WriteAllBytes(input, _data.ToArray());
                return File.ReadAllBytes(Office.Convert(input, "pdf"));
            }
            finally
            {
                Office.DeleteFolder(dir);
            }
        }

        /// <summary>
        /// The whole deck as PDF, hidden slides included so that page n is slide n; kept until the slides change.
        /// </summary>
        internal string RenderPdf()
        {
            if (_renderedPdf == null)
            {
                Office.DeleteFolder(_renderFolder);
                _renderFolder = Office.NewTempFolder();
                string input = Path.Combine(_renderFolder, "presentation.pptx");
                Package.Save();
                File.WriteAllBytes(input, _data.ToArray());
                _renderedPdf = Office.Convert(input, "pdf:impress_pdf_Export:{\"ExportHiddenSlides\":{\"type\":\"boolean\",\"value\":\"true\"}}");
            }
            return _renderedPdf;
        }

        internal void Changed()
        {
            _renderedPdf = null;
        }

        /// <summary>
        /// The layout of this package that stands for a layout of another one: its master (with all its layouts
        /// and theme) is copied in once per source master and listed in the presentation.
        /// </summary>
        internal SlideLayoutPart ImportLayout(SlideLayoutPart layout)
        {
            if (layout.OpenXmlPackage == Package)
                return layout;

            SlideMasterPart source = layout.SlideMasterPart;
            SlideMasterPart master;
            if (!_importedMasters.TryGetValue(source, out master))
            {
                PresentationPart part = Package.PresentationPart;
                master = part.AddPart(source);
                P.Presentation presentation = part.Presentation;
                if (presentation.SlideMasterIdList == null)
                    presentation.InsertAt(new P.SlideMasterIdList(), 0);

                // Master and layout ids share one range and must be unique in the package.
                uint next = 2147483648u;
                foreach (P.SlideMasterId id in presentation.SlideMasterIdList.Elements<P.SlideMasterId>())
                    next = Math.Max(next, id.Id.Value + 1);
                foreach (SlideMasterPart other in part.SlideMasterParts.Where(m => m != master))
                    foreach (P.SlideLayoutId id in other.SlideMaster.Descendants<P.SlideLayoutId>())
                        next = Math.Max(next, id.Id.Value + 1);
                presentation.SlideMasterIdList.Append(new P.SlideMasterId { Id = next++, RelationshipId = part.GetIdOfPart(master) });
                foreach (P.SlideLayoutId id in master.SlideMaster.Descendants<P.SlideLayoutId>())
                    id.Id = next++;
                _importedMasters[source] = master;
            }
            return (SlideLayoutPart)master.GetPartById(source.GetIdOfPart(layout));
        }
    }

    public class SlideSize
    {
        private readonly P.SlideSize _size;

        internal SlideSize(P.SlideSize size)
        {
            _size = size;
        }

        /// <summary>
        /// Width and height in points.
        /// </summary>
        public System.Drawing.SizeF Size
        {
            get { return new System.Drawing.SizeF(_size.Cx.Value / 12700f, _size.Cy.Value / 12700f); }
        }
    }
}
