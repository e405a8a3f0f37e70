// Word-processing document of the ZenbeMex API: the content is a .docx package (DocumentFormat.OpenXml); LibreOffice headless reads other formats and lays out pages, poppler-utils renders pages to images.
namespace ZenbeMex
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using ZenbeMex.Layout;
    using ZenbeMex.Properties;
    using ZenbeMex.Saving;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    public class Document : CompositeNode
    {
        private MemoryStream _data;
        private readonly ConditionalWeakTable<OpenXmlElement, Node> _nodes = new ConditionalWeakTable<OpenXmlElement, Node>();
        private readonly LayoutOptions _layoutOptions = new LayoutOptions();
        private string _layoutKey;
        private byte[] _layoutPdf;
        private int _layoutPageCount = -1;

        internal WordprocessingDocument Package;

        /// <summary>
        /// A blank document: one section (Letter, 1 inch margins) with one empty paragraph.
        /// </summary>
        public Document()
            : base(null, null)
        {
            MemoryStream ms = new MemoryStream();
            using (WordprocessingDocument doc = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
            {
                doc.AddMainDocumentPart().Document = new W.Document(new W.Body(
                    new W.Paragraph(),
                    new W.SectionProperties(
                        new W.PageSize { Width = 12240, Height = 15840 },
                        new W.PageMargin { Top = 1440, Right = 1440, Bottom = 1440, Left = 1440, Header = 720, Footer = 720, Gutter = 0 })));
            }
            Open(ms.ToArray(), LoadFormat.Docx);
        }

        public Document(string fileName)
            : this(fileName, null)
        {
        }

        public Document(string fileName, Loading.LoadOptions loadOptions)
            : base(null, null)
        {
            Load(File.ReadAllBytes(fileName), loadOptions);
        }

        public Document(Stream stream)
            : this(stream, null)
        {
        }

        /// <summary>
        /// Reads the document from the start of the stream.
        /// </summary>
        public Document(Stream stream, Loading.LoadOptions loadOptions)
            : base(null, null)
        {
            if (stream.CanSeek)
                stream.Position = 0;
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            Load(ms.ToArray(), loadOptions);
        }

        public override NodeType NodeType
        {
            get { return NodeType.Document; }
        }

        public LoadFormat OriginalLoadFormat { get; private set; }

        public IWarningCallback WarningCallback { get; set; }

        public LayoutOptions LayoutOptions
        {
            get { return _layoutOptions; }
        }

        public SectionCollection Sections
        {
            get { return new SectionCollection(this); }
        }

        public Range Range
        {
            get { return new Range(this); }
        }

        public BuiltInDocumentProperties BuiltInDocumentProperties
        {
            get { return new BuiltInDocumentProperties(Package); }
        }

        public CustomDocumentProperties CustomDocumentProperties
        {
            get { return new CustomDocumentProperties(Package); }
        }

        /// <summary>
        /// The number of pages LibreOffice lays the document out in.
        /// </summary>
        public int PageCount
        {
            get
            {
                LayoutPdf();
                return _layoutPageCount;
            }
        }

        /// <summary>
        /// Drops the page layout, so that the next page count or rendering lays the document out again.
        /// </summary>
        public void UpdatePageLayout()
        {
            _layoutKey = null;
            _layoutPdf = null;
        }

        public void Save(string fileName)
        {
            Save(fileName, FileFormatUtil.ExtensionToSaveFormat(Path.GetExtension(fileName)));
        }

        public void Save(string fileName, SaveFormat saveFormat)
        {
            Save(fileName, SaveOptions.CreateSaveOptions(saveFormat));
        }

        public void Save(string fileName, SaveOptions saveOptions)
        {
            File.WriteAllBytes(fileName, Render(saveOptions));
        }

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            Save(stream, SaveOptions.CreateSaveOptions(saveFormat));
        }

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            byte[] bytes = Render(saveOptions);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Appends the sections of another document after the last section of this one.
        /// </summary>
        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode)
        {
            new SectionAppender(srcDoc, this, importFormatMode).AppendBody();
        }

        public void Protect(ProtectionType type)
        {
            W.Settings settings = Settings();
            settings.RemoveAllChildren<W.DocumentProtection>();
            if (type == ProtectionType.NoProtection)
                return;
            W.DocumentProtectionValues edit = type == ProtectionType.AllowOnlyRevisions ? W.DocumentProtectionValues.TrackedChanges
                : type == ProtectionType.AllowOnlyComments ? W.DocumentProtectionValues.Comments
                : type == ProtectionType.AllowOnlyFormFields ? W.DocumentProtectionValues.Forms
                : W.DocumentProtectionValues.ReadOnly;
            settings.AddChild(new W.DocumentProtection { Edit = edit, Enforcement = true });
        }

        public void Unprotect()
        {
            Settings().RemoveAllChildren<W.DocumentProtection>();
        }

        public void AcceptAllRevisions()
        {
            TrackedChanges.Apply(Package, true);
        }

        internal override List<Node> Children()
        {
            return SectionElements().Select(s => (Node)Wrap(s)).ToList();
        }

        internal W.Body Body
        {
            get { return Package.MainDocumentPart.Document.Body; }
        }

        internal void Register(OpenXmlElement element, Node node)
        {
            _nodes.Remove(element);
            _nodes.Add(element, node);
        }

        /// <summary>
        /// The node of an element, made on first use; null for elements that are not nodes.
        /// </summary>
        internal Node Wrap(OpenXmlElement element)
        {
            Node node;
            if (_nodes.TryGetValue(element, out node))
                return node;
            if (element is W.Paragraph)
                return new Paragraph(this, element);
            if (element is W.Run)
                return Run.Create(this, (W.Run)element);
            if (element is W.Table)
                return new Tables.Table(this, element);
            if (element is W.TableRow)
                return new Tables.Row(this, element);
            if (element is W.TableCell)
                return new Tables.Cell(this, element);
            if (element is W.Header || element is W.Footer)
                return new HeaderFooter(this, element);
            if (element is W.SectionProperties)
                return new Section(this, (W.SectionProperties)element);
            return null;
        }

        /// <summary>
        /// The section properties in document order: those ending a section in a paragraph, then the body's.
        /// </summary>
        internal List<W.SectionProperties> SectionElements()
        {
            List<W.SectionProperties> sections = Blocks(Body).OfType<W.Paragraph>()
                .Select(p => p.ParagraphProperties == null ? null : p.ParagraphProperties.GetFirstChild<W.SectionProperties>())
                .Where(s => s != null).ToList();
            sections.Add(Body.GetFirstChild<W.SectionProperties>());
            return sections;
        }

        /// <summary>
        /// The paragraphs and tables of the body that belong to a section.
        /// </summary>
        internal List<OpenXmlElement> SectionBlocks(W.SectionProperties section)
        {
            List<OpenXmlElement> blocks = new List<OpenXmlElement>();
            foreach (OpenXmlElement block in Blocks(Body))
            {
                blocks.Add(block);
                W.SectionProperties end = EndOfSection(block);
                if (end == section)
                    return blocks;
                if (end != null)
                    blocks.Clear();
            }
            return section.Parent == Body ? blocks : new List<OpenXmlElement>();
        }

        internal Section SectionOf(OpenXmlElement element)
        {
            HashSet<OpenXmlElement> path = new HashSet<OpenXmlElement>(element.Ancestors());
            path.Add(element);
            bool found = false;
            foreach (OpenXmlElement block in Blocks(Body))
            {
                found = found || path.Contains(block);
                W.SectionProperties end = EndOfSection(block);
                if (found && end != null)
                    return (Section)Wrap(end);
            }
            return (Section)Wrap(Body.GetFirstChild<W.SectionProperties>());
        }

        private static W.SectionProperties EndOfSection(OpenXmlElement block)
        {
            W.Paragraph paragraph = block as W.Paragraph;
            return paragraph == null || paragraph.ParagraphProperties == null ? null : paragraph.ParagraphProperties.GetFirstChild<W.SectionProperties>();
        }

        internal W.Settings Settings()
        {
            DocumentSettingsPart part = Package.MainDocumentPart.DocumentSettingsPart ?? Package.MainDocumentPart.AddNewPart<DocumentSettingsPart>();
            if (part.Settings == null)
                part.Settings = new W.Settings();
            return part.Settings;
        }

        internal byte[] GetPackageBytes()
        {
            Package.Save();
            return _data.ToArray();
        }

        private void Load(byte[] bytes, Loading.LoadOptions loadOptions)
        {
            if (bytes.Length == 0)
                throw new InvalidDataException("The file is empty: it holds no document.");
            FileFormatInfo info = FileFormatUtil.Detect(bytes);
            if (info.IsEncrypted)
                throw new InvalidDataException("The document is encrypted and cannot be opened.");
            LoadFormat format = loadOptions != null && loadOptions.LoadFormat != LoadFormat.Auto ? loadOptions.LoadFormat : info.LoadFormat;
            switch (format)
            {
                case LoadFormat.Docx:
                    Open(bytes, format);
                    break;
                case LoadFormat.Html:
                    Open(Office.Convert(bytes, "document.html", "docx:MS Word 2007 XML", "HTML (StarWriter)"), format);
                    break;
                case LoadFormat.Mhtml:
                    Open(Office.Convert(Mhtml.ToHtml(bytes), "document.html", "docx:MS Word 2007 XML", "HTML (StarWriter)"), format);
                    break;
                case LoadFormat.Text:
                    Open(Office.Convert(bytes, "document.txt", "docx:MS Word 2007 XML", "Text (encoded):UTF8"), format);
                    break;
                case LoadFormat.Doc:
                case LoadFormat.Rtf:
                case LoadFormat.Odt:
                    Open(Office.Convert(bytes, "document." + format.ToString().ToLowerInvariant(), "docx:MS Word 2007 XML", null), format);
                    break;
                default:
                    throw new InvalidDataException("The file is not a word-processing document.");
            }
        }

        private void Open(byte[] docx, LoadFormat format)
        {
            OriginalLoadFormat = format;
            _data = new MemoryStream();
            _data.Write(docx, 0, docx.Length);
            _data.Position = 0;
            Package = WordprocessingDocument.Open(_data, true);
            Doc = this;
            if (Body.GetFirstChild<W.SectionProperties>() == null)
                Body.AppendChild(new W.SectionProperties());
        }

        private byte[] Render(SaveOptions saveOptions)
        {
            switch (saveOptions.SaveFormat)
            {
                case SaveFormat.Docx:
                    return GetPackageBytes();
                case SaveFormat.Pdf:
                    PdfSaveOptions pdf = (PdfSaveOptions)saveOptions;
                    byte[] pages = Office.Convert(LayoutSource(), "document.docx", pdf.ExportFilter(), null);
                    return pdf.DigitalSignatureDetails == null || pdf.DigitalSignatureDetails.CertificateHolder == null ? pages
                        : PdfSigner.Sign(pages, pdf.DigitalSignatureDetails);
                case SaveFormat.Png:
                case SaveFormat.Jpeg:
                    ImageSaveOptions image = (ImageSaveOptions)saveOptions;
                    return Office.PdfPageToImage(LayoutPdf(), image.PageIndex, image.SaveFormat == SaveFormat.Jpeg,
                        image.Resolution, image.JpegQuality, image.UseAntiAliasing);
                case SaveFormat.Doc:
                    return Office.Convert(GetPackageBytes(), "document.docx", "doc:MS Word 97", null);
                case SaveFormat.Rtf:
                    return Office.Convert(GetPackageBytes(), "document.docx", "rtf:Rich Text Format", null);
                case SaveFormat.Odt:
                    return Office.Convert(GetPackageBytes(), "document.docx", "odt:writer8", null);
                case SaveFormat.Html:
                    return Office.Convert(GetPackageBytes(), "document.docx", "html:HTML (StarWriter):EmbedImages", null);
                case SaveFormat.Text:
                    return Office.Convert(GetPackageBytes(), "document.docx", "txt:Text (encoded):UTF8", null);
                default:
                    throw new ArgumentException("The save format is not supported: " + saveOptions.SaveFormat + ".");
            }
        }

        /// <summary>
        /// The document as it is laid out: without revision marks, a copy with every change accepted
        /// (or rejected, to show the original).
        /// </summary>
        private byte[] LayoutSource()
        {
            byte[] docx = GetPackageBytes();
            RevisionOptions revisions = _layoutOptions.RevisionOptions;
            if (revisions.ShowRevisionMarks)
                return docx;
            using (MemoryStream copy = new MemoryStream())
            {
                copy.Write(docx, 0, docx.Length);
                using (WordprocessingDocument package = WordprocessingDocument.Open(copy, true))
                    TrackedChanges.Apply(package, !revisions.ShowOriginalRevision);
                return copy.ToArray();
            }
        }

        /// <summary>
        /// The pages as PDF, laid out again only when the content or the revision options changed.
        /// </summary>
        private byte[] LayoutPdf()
        {
            byte[] source = LayoutSource();
            string key;
            using (SHA1 sha = SHA1.Create())
                key = System.Convert.ToBase64String(sha.ComputeHash(source));
            if (_layoutPdf == null || key != _layoutKey)
            {
                _layoutPdf = Office.Convert(source, "document.docx", "pdf:writer_pdf_Export", null);
                _layoutPageCount = Office.PdfPageCount(_layoutPdf);
                _layoutKey = key;
            }
            return _layoutPdf;
        }
    }
}
