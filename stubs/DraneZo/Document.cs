// Stand-in for the DraneZo PDF library's Document: a PDFsharp 6.2.4 document underneath; text through PdfPig, office formats through LibreOffice headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;

namespace DraneZo
{
    public class Document : IDisposable
    {
        /// <summary>
        /// The live PDFsharp document. PDFsharp saves a document once only, so every save (Snapshot) writes it out
        /// and reopens the written bytes as the new live document, keeping the Page objects on their pages.
        /// </summary>
        internal PdfDocument Pdf;
        internal readonly List<Page> PageList = new List<Page>();
        /// <summary>
        /// Pages imported into this document, by source document and 0-based source index (outlines follow them).
        /// </summary>
        internal readonly Dictionary<Tuple<Document, int>, Page> Imported = new Dictionary<Tuple<Document, int>, Page>();

        private PageCollection _pages;
        private byte[] _snapshot;
        private PdfDocument _importCopy;
        private UglyToad.PdfPig.PdfDocument _textCopy;
        private string _snapshotFile;
        private Security _security;
        private bool _compress;
        private bool _link;
        private GoToAction _openAction;
        private int _permissions = (int)AllPermissions;
        /// <summary>
        /// The PDF/A part and conformance the document is written as ("1B", "2A" ...), null when it is not PDF/A.
        /// </summary>
        private string _pdfA;

        private const Permissions AllPermissions = DraneZo.Permissions.PrintDocument | DraneZo.Permissions.ModifyContent
            | DraneZo.Permissions.ExtractContent | DraneZo.Permissions.ModifyTextAnnotations | DraneZo.Permissions.FillForm
            | DraneZo.Permissions.ExtractContentWithDisabilities | DraneZo.Permissions.AssembleDocument | DraneZo.Permissions.PrintingQuality;

        public Document()
        {
            Fonts.Ensure();
            Pdf = new PdfDocument();
        }

        public Document(string filename)
            : this(filename, null)
        {
        }

        public Document(string filename, string password)
        {
            Load(File.ReadAllBytes(filename), password);
        }

        public Document(Stream input)
        {
            // The whole stream is read from its start, wherever the writer left it; the stream stays open.
            Load(PageDraw.ReadAll(input), null);
        }

        public PageCollection Pages
        {
            get { return _pages ?? (_pages = new PageCollection(this)); }
        }

        public bool IsEncrypted { get; private set; }

        /// <summary>
        /// The permission bits (Permissions flags) the document was opened with; all of them when it was not encrypted.
        /// </summary>
        public int Permissions
        {
            get { return _permissions; }
        }

        public string Version
        {
            get { return (Pdf.Version / 10) + "." + (Pdf.Version % 10); }
        }

        public OutlineCollection Outlines
        {
            get { return new OutlineCollection(this); }
        }

        public GoToAction OpenAction
        {
            get { return _openAction; }
            set
            {
                Touch();
                _openAction = value;
                if (value == null)
                    Pdf.Internals.Catalog.Elements.Remove("/OpenAction");
                else
                    Pdf.Internals.Catalog.Elements["/OpenAction"] = value.ToDestination(this);
            }
        }

        public void Save(string outputFileName)
        {
            File.WriteAllBytes(outputFileName, Output());
        }

        public void Save(Stream outputStream)
        {
            byte[] data = Output();
            outputStream.Write(data, 0, data.Length);
        }

        public void Save(string outputFileName, SaveFormat format)
        {
            switch (format)
            {
                case SaveFormat.Pdf:
                    Save(outputFileName);
                    break;
                case SaveFormat.Doc:
                    Exporter.Word(this, outputFileName, true);
                    break;
                case SaveFormat.DocX:
                    Exporter.Word(this, outputFileName, false);
                    break;
                case SaveFormat.Pptx:
                    Exporter.Office(Snapshot(), outputFileName, "impress_pdf_import", "pptx");
                    break;
                case SaveFormat.MobiXml:
                    Exporter.MobiXml(this, outputFileName);
                    break;
                default:
                    throw new NotSupportedException("Saving as " + format + " is not supported.");
            }
        }

        public void Save(string outputFileName, SaveOptions options)
        {
            if (options is ExcelSaveOptions)
                Exporter.Excel(this, outputFileName);
            else
                Save(outputFileName);
        }

        public void Encrypt(string userPassword, string ownerPassword, Permissions permissions, CryptoAlgorithm cryptoAlgorithm)
        {
            _security = new Security(userPassword, ownerPassword, (int)permissions, cryptoAlgorithm);
        }

        public void Encrypt(string userPassword, string ownerPassword, Facades.DocumentPrivilege privileges, CryptoAlgorithm cryptoAlgorithm, bool usePdf20)
        {
            _security = new Security(userPassword, ownerPassword, privileges.ToPermissions(), cryptoAlgorithm);
        }

        public void Decrypt()
        {
            _security = null;
        }

        /// <summary>
        /// PDFsharp cannot linearize a file (fast web view); this compresses the content streams as far as it can.
        /// </summary>
        public void Optimize()
        {
            Touch();
            _compress = true;
            ApplyOptions(Pdf);
        }

        public void OptimizeResources(Optimization.OptimizationOptions options)
        {
            Optimize();
            if (options.RemovePrivateInfo)
            {
                Pdf.Internals.Catalog.Elements.Remove("/PieceInfo");
                foreach (PdfPage page in Pdf.Pages)
                    page.Elements.Remove("/PieceInfo");
            }
            // PDFsharp writes only what the document references, so unused objects and streams drop out on save
            // once no page's resources hold them; fonts are written as they are (no subsetting or unembedding).
            if (options.RemoveUnusedObjects || options.RemoveUnusedStreams)
            {
                Snapshot();
                Touch();
                ResourceOptimizer.RemoveUnused(Pdf);
            }
            _link |= options.LinkDuplcateStreams;
            Optimization.ImageCompressionOptions images = options.ImageCompressionOptions;
            if (images.CompressImages)
                ImageCodec.Recompress(this, images.ImageQuality, images.ResizeImages ? images.MaxResolution : 0);
        }

        /// <summary>
        /// Sets the PDF version of the format. PDFsharp has no validating converter: for PDF/A it adds what its
        /// SetPdfA gives (XMP metadata and output intent) with the part and conformance asked for, and nothing for
        /// PDF/X beyond the version.
        /// </summary>
        public bool Convert(Stream outputLogFileStream, PdfFormat format, ConvertErrorAction action)
        {
            Touch();
            string note = "";
            switch (format)
            {
                case PdfFormat.v_1_5: Pdf.Version = 15; break;
                case PdfFormat.v_1_6: Pdf.Version = 16; break;
                case PdfFormat.v_1_7:
                case PdfFormat.PDF_A_2A:
                case PdfFormat.PDF_A_2B:
                case PdfFormat.PDF_A_3A:
                case PdfFormat.PDF_A_3B: Pdf.Version = 17; break;
                case PdfFormat.PDF_X_1A_2001: Pdf.Version = 13; break;
                default: Pdf.Version = 14; break;
            }
            if (format.ToString().StartsWith("PDF_A_", StringComparison.Ordinal))
            {
                _pdfA = format.ToString().Substring(6);
                try
                {
                    PdfA(Pdf);
                }
                catch (InvalidOperationException e)
                {
                    note = " (PDF/A parts not added: " + e.Message + ")";
                }
            }
            byte[] log = Encoding.UTF8.GetBytes("Converted to " + format + ", PDF version " + Version + note + Environment.NewLine);
            outputLogFileStream.Write(log, 0, log.Length);
            return true;
        }

        /// <summary>
        /// Applies the XSL stylesheet (when given) to the XML and lays the resulting text out on new pages.
        /// </summary>
        public void BindXml(string xmlFile, string xslFile)
        {
            XmlLayout.Bind(this, xmlFile, xslFile);
        }

        /// <summary>
        /// The pages rendered as pictures at 72 dpi, 1-based.
        /// </summary>
        public PageImageCollection GetPageImages()
        {
            return new PageImageCollection(this);
        }

        public void FreeMemory()
        {
            DropCopies();
        }

        public void Dispose()
        {
            DropCopies();
        }

        public void Close()
        {
            Dispose();
        }

        private void Load(byte[] data, string password)
        {
            Fonts.Ensure();
            IsEncrypted = Encoding.GetEncoding(28591).GetString(data).Contains("/Encrypt");
            PdfDocument source;
            bool ownerPassword = true;
            try
            {
                source = Pdf = Open(data, password, PdfDocumentOpenMode.Modify);
            }
            catch (PdfReaderException) when (IsEncrypted)
            {
                // Opened with the user password (or none): PDFsharp edits such a file only through a copy of its pages.
                ownerPassword = false;
                source = Open(data, password, PdfDocumentOpenMode.Import);
                Pdf = new PdfDocument();
                Pdf.Version = source.Version;
                foreach (PdfPage page in source.Pages)
                    JoinFields(Pdf.AddPage(page));
                foreach (string key in source.Info.Elements.Keys)
                {
                    if (source.Info.Elements[key] is PdfString)
                        Pdf.Info.Elements[key] = source.Info.Elements[key];
                }
            }
            foreach (PdfPage page in Pdf.Pages)
                PageList.Add(new Page(this, page));
            PdfDictionary xmp = source.Internals.Catalog.Elements.GetDictionary("/Metadata");
            Match id = xmp == null || xmp.Stream == null ? Match.Empty
                : Regex.Match(Encoding.UTF8.GetString(xmp.Stream.Value), @"pdfaid:part(?:>|="")(\d)[\s\S]*?pdfaid:conformance(?:>|="")(\w)");
            if (id.Success)
                _pdfA = id.Groups[1].Value + id.Groups[2].Value;
            if (IsEncrypted)
            {
                PdfSecuritySettings s = source.SecuritySettings;
                Permissions p = 0;
                if (s.PermitPrint) p |= DraneZo.Permissions.PrintDocument;
                if (s.PermitModifyDocument) p |= DraneZo.Permissions.ModifyContent;
                if (s.PermitExtractContent) p |= DraneZo.Permissions.ExtractContent | DraneZo.Permissions.ExtractContentWithDisabilities;
                if (s.PermitAnnotations) p |= DraneZo.Permissions.ModifyTextAnnotations;
                if (s.PermitFormsFill) p |= DraneZo.Permissions.FillForm;
                if (s.PermitAssembleDocument) p |= DraneZo.Permissions.AssembleDocument;
                if (s.PermitFullQualityPrint) p |= DraneZo.Permissions.PrintingQuality;
                _permissions = (int)p;
                // Saving keeps the file protected: the password it was opened with opens the saved copy too.
                string pwd = password ?? "";
                string user = pwd;
                if (ownerPassword)
                {
                    try
                    {
                        Open(data, null, PdfDocumentOpenMode.Import);
                        user = "";
                    }
                    catch (PdfReaderException)
                    {
                    }
                }
                _security = new Security(user, ownerPassword ? pwd : Guid.NewGuid().ToString("N"), _permissions,
                    source.SecurityHandler.Elements.GetInteger("/V") == 5 ? CryptoAlgorithm.AESx256 : CryptoAlgorithm.AESx128);
            }
        }

        private static PdfDocument Open(byte[] data, string password, PdfDocumentOpenMode mode)
        {
            if (string.IsNullOrEmpty(password))
                return PdfReader.Open(new MemoryStream(data), mode);
            return PdfReader.Open(new MemoryStream(data), password, mode);
        }

        /// <summary>
        /// Marks the document changed; the next save, import, text read or rendering writes it out again.
        /// </summary>
        internal void Touch()
        {
            _snapshot = null;
            DropCopies();
        }

        /// <summary>
        /// The document as it stands, written out without encryption.
        /// </summary>
        internal byte[] Snapshot()
        {
            if (_snapshot != null)
                return _snapshot;
            foreach (Page page in PageList)
                page.FlushParagraphs();
            if (_link || Imported.Count > 0)
                ResourceOptimizer.LinkDuplicates(Pdf);
            byte[] data = Write(Pdf);
            Pdf = PdfReader.Open(new MemoryStream(data), PdfDocumentOpenMode.Modify);
            ApplyOptions(Pdf);
            for (int i = 0; i < PageList.Count; i++)
                PageList[i].PdfPage = Pdf.Pages[i];
            _snapshot = data;
            return data;
        }

        /// <summary>
        /// A copy opened for importing pages from it (PDFsharp imports only from such a copy).
        /// </summary>
        internal PdfDocument ImportCopy()
        {
            if (_importCopy == null)
            {
                byte[] data = Snapshot();
                _importCopy = PdfReader.Open(new MemoryStream(data), PdfDocumentOpenMode.Import);
            }
            return _importCopy;
        }

        internal UglyToad.PdfPig.PdfDocument TextCopy()
        {
            if (_textCopy == null)
            {
                byte[] data = Snapshot();
                _textCopy = UglyToad.PdfPig.PdfDocument.Open(data);
            }
            return _textCopy;
        }

        internal string SnapshotFile()
        {
            if (_snapshotFile == null)
            {
                byte[] data = Snapshot();
                string file = Path.Combine(Path.GetTempPath(), "dranezo-" + Guid.NewGuid().ToString("N") + ".pdf");
                File.WriteAllBytes(file, data);
                _snapshotFile = file;
            }
            return _snapshotFile;
        }

        internal Page Import(Page source)
        {
            Document from = source.Owner;
            int index = from.PageList.IndexOf(source);
            PdfDocument copy = from.ImportCopy();
            Touch();
            PdfPage added = Pdf.AddPage(copy.Pages[index]);
            JoinFields(added);
            Page page = new Page(this, added);
            PageList.Add(page);
            Imported[Tuple.Create(from, index)] = page;
            return page;
        }

        /// <summary>
        /// The field widgets of a page copied in stay fields of a form: their top fields join this document's AcroForm.
        /// </summary>
        private void JoinFields(PdfPage added)
        {
            PdfArray annots = added.Elements.GetArray("/Annots");
            for (int i = 0; annots != null && i < annots.Elements.Count; i++)
            {
                PdfDictionary field = annots.Elements.GetDictionary(i);
                if (field == null || field.Elements.GetName("/Subtype") != "/Widget")
                    continue;
                while (field.Elements.GetDictionary("/Parent") != null)
                    field = field.Elements.GetDictionary("/Parent");
                PdfDictionary form = (PdfDictionary)Pdf.Internals.Catalog.Elements.GetValue("/AcroForm", VCF.CreateIndirect);
                PdfArray fields = form.Elements.GetArray("/Fields") ?? new PdfArray(Pdf);
                form.Elements["/Fields"] = fields;
                if (!fields.Elements.Contains(field.Reference))
                    fields.Elements.Add(field.Reference);
            }
        }

        private byte[] Output()
        {
            return _security == null ? Snapshot() : Write(OutputCopy());
        }

        /// <summary>
        /// A copy of the document as it is written out, with its passwords and permissions.
        /// </summary>
        internal PdfDocument OutputCopy()
        {
            PdfDocument copy = PdfReader.Open(new MemoryStream(Snapshot()), PdfDocumentOpenMode.Modify);
            ApplyOptions(copy);
            if (_security != null)
                _security.Apply(copy);
            return copy;
        }

        /// <summary>
        /// Saves a PDFsharp document of this one, as PDF/A when it is one.
        /// </summary>
        internal byte[] Write(PdfDocument pdf)
        {
            if (_pdfA != null)
                PdfA(pdf);
            MemoryStream ms = new PdfAStream(_pdfA);
            pdf.Save(ms, false);
            return ms.ToArray();
        }

        /// <summary>
        /// PDFsharp adds the PDF/A catalog entries afresh and cannot take over those of an opened file.
        /// </summary>
        private static void PdfA(PdfDocument pdf)
        {
            if (pdf.IsPdfA)
                return;
            foreach (string key in new[] { "/ViewerPreferences", "/MarkInfo", "/OutputIntents" })
                pdf.Internals.Catalog.Elements.Remove(key);
            PdfItem tree = pdf.Internals.Catalog.Elements["/StructTreeRoot"];
            pdf.SetPdfA();
            if (tree != null)
                pdf.Internals.Catalog.Elements["/StructTreeRoot"] = tree;
        }

        private void ApplyOptions(PdfDocument pdf)
        {
            if (_compress)
            {
                pdf.Options.CompressContentStreams = true;
                pdf.Options.FlateEncodeMode = PdfFlateEncodeMode.BestCompression;
            }
        }

        private void DropCopies()
        {
            _importCopy = null;
            if (_textCopy != null)
            {
                _textCopy.Dispose();
                _textCopy = null;
            }
            if (_snapshotFile != null)
            {
                try
                {
                    File.Delete(_snapshotFile);
                }
                catch (IOException)
                {
                }
                _snapshotFile = null;
            }
        }

        /// <summary>
        /// PDFsharp writes its XMP metadata anew on every save, for PDF/A always as part 1, conformance A; this puts the
        /// part and conformance asked for in their place as the bytes are written (before a signature is computed).
        /// </summary>
        private class PdfAStream : MemoryStream
        {
            private readonly string _id;

            internal PdfAStream(string id)
            {
                _id = id;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                string text = _id == null ? "" : Encoding.GetEncoding(28591).GetString(buffer, offset, count);
                if (text.Contains("<pdfaid:part>1</pdfaid:part>"))
                {
                    text = text.Replace("<pdfaid:part>1<", "<pdfaid:part>" + _id[0] + "<").Replace("<pdfaid:conformance>A<", "<pdfaid:conformance>" + _id[1] + "<");
                    buffer = Encoding.GetEncoding(28591).GetBytes(text);
                    offset = 0;
                }
                base.Write(buffer, offset, count);
            }
        }

        /// <summary>
        /// Passwords and permission bits applied when the document is written out.
        /// </summary>
        private class Security
        {
            private readonly string _user;
            private readonly string _owner;
            private readonly int _permissions;
            private readonly CryptoAlgorithm _algorithm;

            internal Security(string user, string owner, int permissions, CryptoAlgorithm algorithm)
            {
                _user = user ?? "";
                _owner = string.IsNullOrEmpty(owner) ? _user : owner;
                _permissions = permissions;
                _algorithm = algorithm;
            }

            internal void Apply(PdfDocument pdf)
            {
                // The XMP metadata stays readable (the PDF/A part and conformance are written into it as it is saved).
                if (_algorithm == CryptoAlgorithm.AESx256)
                    pdf.SecurityHandler.SetEncryptionToV5(false);
                else
                    pdf.SecurityHandler.SetEncryptionToV4UsingAES(false);
                PdfSecuritySettings s = pdf.SecuritySettings;
                s.UserPassword = _user;
                s.OwnerPassword = _owner;
                Permissions p = (Permissions)_permissions;
                s.PermitPrint = (p & DraneZo.Permissions.PrintDocument) != 0;
                s.PermitModifyDocument = (p & DraneZo.Permissions.ModifyContent) != 0;
                s.PermitExtractContent = (p & DraneZo.Permissions.ExtractContent) != 0;
                s.PermitAnnotations = (p & DraneZo.Permissions.ModifyTextAnnotations) != 0;
                s.PermitFormsFill = (p & DraneZo.Permissions.FillForm) != 0;
                s.PermitAssembleDocument = (p & DraneZo.Permissions.AssembleDocument) != 0;
                s.PermitFullQualityPrint = (p & DraneZo.Permissions.PrintingQuality) != 0;
            }
        }
    }
}
