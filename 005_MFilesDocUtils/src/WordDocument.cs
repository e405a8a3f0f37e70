/*
 * Wraps one M-Files object file as an editable word-processing document. Open loads the downloaded
 * stream, or Replace loads a local path. Callers then adjust revisions, protection, comments,
 * watermark, signature page and PDF outline levels. UpdateProperties fills the MFiles_ custom
 * properties from the object's property values, and SaveToFile refreshes fields and writes the
 * format chosen by the file extension. Nearly every member reads _doc, so Open or Replace must run
 * first, and Close drops it. Most public actions send errors to handleException, but SaveToFile
 * and the property getters let exceptions escape.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.IO;

using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Layout;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Properties;
using ZenbeMex.Tables;



namespace MFiles.DocUtils
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Guid("A9FC62A1-B578-4EC9-AFB3-44BC014D979B")]
    [ComVisible(true)]
    public class WordDocument : MFDocument
    {
        /// <summary>
        /// Each value stands for one combination of three revision display flags. Undefined is
        /// returned only when the current flags match none of the other four.
        /// </summary>
        public enum MarkupDisplay
        {
            Undefined = -1,
            NoMarkup = 0,
            SimpleMarkup = 1,
            AllMarkup = 3,
            Original = 4
        };

        /// <summary>
        /// Null until Open or Replace succeeds; the property getters and edit methods dereference
        /// it without checking.
        /// </summary>
        private Document _doc = null;
        private Watermark _watermark = null;
        private ElectronicSignaturePage _sigPage = null;
        /// <summary>
        /// Both levels start at 0, so SaveToFile sets outline options to 0 unless both are set
        /// below zero. For example, SetHeadingsOutlineLevel(-1) alone still leaves bookmarks at 0,
        /// so the block runs with a headings level of -1.
        /// </summary>
        private int _pdfHeadingsLevel;
        private int _pdfBookmarksLevel;

        public WordDocument()
        {
        }

        /// <summary>
        /// Created lazily on first read; reading it adds nothing to the output until its Text is
        /// non-empty.
        /// </summary>
        public Watermark Watermark
        {
            get
            {
                if (_watermark == null)
                    _watermark = new Watermark();
                return _watermark;
            }
        }

        /// <summary>
        /// Stays null until AddElectronicSignaturePage runs; UpdateProperties renders it only when
        /// it is set.
        /// </summary>
        public ElectronicSignaturePage SignaturePage
        {
            get
            {
                return _sigPage;
            }
        }

        public BuiltInDocumentProperties BuiltInDocumentProperties
        {
            get
            {
                return _doc.BuiltInDocumentProperties;
            }
        }

        public CustomDocumentProperties CustomDocumentProperties
        {
            get
            {
                return _doc.CustomDocumentProperties;
            }
        }

        public int PageCount
        {
            get
            {
                return _doc.PageCount;
            }
        }

        /// <summary>
        /// Maps each mode to flags in the order marks, bars, original. Undefined matches no case
        /// and changes nothing.
        /// </summary>
        public void SetRevisionOptions(MarkupDisplay markupDisplay)
        {
            switch (markupDisplay)
            {
                case MarkupDisplay.NoMarkup:
                    setRevisionOptions(false, false, false);
                    // Besides changing the display, NoMarkup accepts every revision, so the
                    // tracked changes become permanent content.
                    AcceptAllChanges();
                    break;

                case MarkupDisplay.SimpleMarkup:
                    setRevisionOptions(false, true, false);
                    break;

                case MarkupDisplay.AllMarkup:
                    setRevisionOptions(true, true, true);
                    break;

                case MarkupDisplay.Original:
                    setRevisionOptions(false, false, true);
                    break;
            }
        }

        /// <summary>
        /// Reads the flags back and matches them against the four known triples. For example, marks
        /// on, bars off and original on gives Undefined.
        /// </summary>
        public MarkupDisplay GetRevisionOption()
        {
            RevisionOptions revisionOptions = _doc.LayoutOptions.RevisionOptions;

            if (revisionOptions.ShowRevisionMarks == false &&
                revisionOptions.ShowRevisionBars == false &&
                revisionOptions.ShowOriginalRevision == false)
                return MarkupDisplay.NoMarkup;
            if (revisionOptions.ShowRevisionMarks == false &&
                 revisionOptions.ShowRevisionBars == true &&
                 revisionOptions.ShowOriginalRevision == false)
                return MarkupDisplay.SimpleMarkup;
            if (revisionOptions.ShowRevisionMarks == true &&
                revisionOptions.ShowRevisionBars == true &&
                revisionOptions.ShowOriginalRevision == true)
                return MarkupDisplay.AllMarkup;
            if (revisionOptions.ShowRevisionMarks == false &&
                revisionOptions.ShowRevisionBars == false &&
                revisionOptions.ShowOriginalRevision == true)
                return MarkupDisplay.Original;
            else
                return MarkupDisplay.Undefined;
        }

        public override bool Open()
        {
            try
            {
                // A second Open throws here, and the catch reports it, so the call returns false
                // and the loaded document stays as it was.
                if (_open)
                    throw new Exception("The document is already open.");

                _doc = new Document(this.DownloadStream);
                _open = true;
            }
            catch (Exception ex)
            {
                handleException(ex);
                return false;
            }

            return true;
        }

        public bool Replace(string filePath)
        {
            try
            {
                // There is no already-open check, so this discards any document loaded before and
                // any unsaved edits to it.
                _doc = new Document(filePath);
                _open = true;
            }
            catch (Exception ex)
            {
                handleException(ex);
                return false;
            }

            return true;
        }

        // Make this method not visible from VBA
        // CreateModuleClass tries (MFiles.DocUtils, MFiles.DocUtils.WordDocument) early in the project referencing process
        // this causes VBA errors when attempting to open a project
        [ComVisible(false)]
        public override void UpdateProperties(MFilesAPI.PropertyValues properties)
        {
            // A document loaded from plain text gets no signature page and no property filling.
            if (_doc.OriginalLoadFormat == LoadFormat.Text)
                return;

            // The signature page is rendered into the document before the manifest scan, so any
            // fields it adds are scanned as well.
            if (this.SignaturePage != null)
                SignaturePage.Render(this.Vault, properties, _doc);

            // Registers an empty custom property for each MFiles field name found in field codes,
            // so the loop below has a property to fill.
            UpdatePropertyManifest(_doc);

            MFPropertyResolver resolver = new MFPropertyResolver(this.Vault, this.ObjVer, properties);

            foreach (DocumentProperty p in _doc.CustomDocumentProperties)
            {
                // Only properties whose names start with MFiles_ are filled; all other custom
                // properties are left alone.
                if (!p.Name.StartsWith("MFiles_"))
                    continue;

                try
                {
                    MFilesAPI.TypedValue tv = resolver.ResolveValue(p.Name);

                    // Timestamps become DateTime values, dates keep only the day at midnight, and
                    // times are stored as short time text. Every other type is stored as localized
                    // text.
                    if (tv.DataType == MFilesAPI.MFDataType.MFDatatypeTimestamp)
                        p.Value = tv.GetValueAsTimestamp().GetValue();
                    else if (tv.DataType == MFilesAPI.MFDataType.MFDatatypeDate)
                        p.Value = ((DateTime)tv.Value).Date;
                    else if (tv.DataType == MFilesAPI.MFDataType.MFDatatypeTime)
                        p.Value = ((DateTime)tv.Value).ToShortTimeString();
                    else
                        p.Value = tv.GetValueAsLocalizedText();
                }
                catch (Exception)
                {
                    // A name that cannot be resolved, or any conversion failure, blanks this one
                    // property instead of stopping the loop.
                    p.Value = "";
                }
            }
        }

        /// <summary>
        /// Only records the IDs; the page itself is built later, when UpdateProperties calls
        /// Render.
        /// </summary>
        public void AddElectronicSignaturePage(
            int templateID,
            int signaturesPropDef,
            int signatureImagePropDef)
        {
            try
            {
                _sigPage = new ElectronicSignaturePage();

                _sigPage.TemplateDocID = templateID;
                _sigPage.SignaturesPropertyDef = signaturesPropDef;
                _sigPage.SignatureImagePropertyDef = signatureImagePropDef;
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
        }

        public void Protect(string type)
        {
            try
            {
                // Matching is case-insensitive, so "CommentsOnly" is accepted. An unknown name, or
                // a null type, ends in handleException without protecting anything.
                switch (type.ToLower())
                {
                    case "commentsonly":
                        _doc.Protect(ProtectionType.AllowOnlyComments);
                        break;
                    case "formfieldsonly":
                        _doc.Protect(ProtectionType.AllowOnlyFormFields);
                        break;
                    case "revisionsonly":
                        _doc.Protect(ProtectionType.AllowOnlyRevisions);
                        break;
                    default:
                        throw new Exception("Protection type not found.");
                }
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
        }

        public void Unprotect()
        {
            try
            {
                _doc.Unprotect();
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
        }

        public void AcceptAllChanges()
        {
            try
            {
                _doc.AcceptAllRevisions();
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
        }

        public void RemoveComments()
        {
            try
            {
                // The second argument asks for comments at any depth. Clearing the returned
                // collection is how they are removed from the document.
                NodeCollection comments = _doc.GetChildNodes(NodeType.Comment, true);
                comments.Clear();
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
        }

        /// <summary>
        /// Stored without checking; a value below zero takes effect only if the bookmarks level is
        /// also below zero, as the save condition requires.
        /// </summary>
        public void SetHeadingsOutlineLevel(int level)
        {
            _pdfHeadingsLevel = level;
        }

        public void SetBookmarksOutlineLevel(int level)
        {
            _pdfBookmarksLevel = level;
        }

        public override bool SaveToFile(string path)
        {
            // Watermark and field updates run before any save, so every output format includes
            // them.
            updateDoc();

            // The format comes from the extension alone; for example, "out.pdf" selects the PDF
            // path and other extensions save directly.
            SaveFormat saveFormat = FileFormatUtil.ExtensionToSaveFormat(
                            Path.GetExtension(path));

            if (saveFormat == SaveFormat.Pdf)
            {
                // With stamps, the PDF is rendered into memory and postProcessPDF writes the file
                // at path. This branch sets no digital signature.
                if (this.Stamps.HasStamps)
                {
                    MemoryStream ms = new MemoryStream();

                    PdfSaveOptions saveOptions = new PdfSaveOptions();
                    saveOptions.Compliance = (ZenbeMex.Saving.PdfCompliance)this.PdfComplianceMode;
                    saveOptions.SaveFormat = saveFormat;
                    saveOptions.TextCompression = ZenbeMex.Saving.PdfTextCompression.None;

                    // Headings use the same level for the outline and for how far it is expanded.
                    if (_pdfHeadingsLevel > -1 || _pdfBookmarksLevel > -1)
                    {
                        saveOptions.OutlineOptions.HeadingsOutlineLevels = _pdfHeadingsLevel;
                        saveOptions.OutlineOptions.ExpandedOutlineLevels = _pdfHeadingsLevel;
                        saveOptions.OutlineOptions.DefaultBookmarksOutlineLevel = _pdfBookmarksLevel;
                    }

                    _doc.Save(ms, saveOptions);

                    postProcessPDF(ms, path);

                    ms.Close();
                }
                else
                {

                    PdfSaveOptions saveOptions = new PdfSaveOptions();
                    saveOptions.Compliance = (ZenbeMex.Saving.PdfCompliance)this.PdfComplianceMode;
                    saveOptions.SaveFormat = saveFormat;
                    saveOptions.TextCompression = ZenbeMex.Saving.PdfTextCompression.None;

                    if (_pdfHeadingsLevel > -1 || _pdfBookmarksLevel > -1)
                    {
                        saveOptions.OutlineOptions.HeadingsOutlineLevels = _pdfHeadingsLevel;
                        saveOptions.OutlineOptions.ExpandedOutlineLevels = _pdfHeadingsLevel;
                        saveOptions.OutlineOptions.DefaultBookmarksOutlineLevel = _pdfBookmarksLevel;
                    }

                    // Import digital signature
                    if (this.DigitalSignature.Certificate != null)
                    {
                        saveOptions.DigitalSignatureDetails = this.DigitalSignature.Details;
                    }

                    _doc.Save(path, saveOptions);
                }
            }
            else
                _doc.Save(path, saveFormat);

            // Always true; a failure in any step above escapes as an exception instead.
            return true;
        }

        public override void Close()
        {
            // The base cleanup runs first; then the loaded document is dropped, so later calls
            // need Open or Replace again.
            base.Close();

            try
            {
                _doc = null;
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
        }

        //--------------------------------------------------------------
        private void updateDoc()
        {
            // A watermark that was never read, or has empty text, is skipped.
            if (_watermark != null && !String.IsNullOrEmpty(_watermark.Text))
            {
                Console.WriteLine("Writing Watermark: {0}", _watermark.Text);
                _watermark.AppendTo(_doc);
            }

            // Unescaped so that it compares with the unescaped hyperlink address below.
            string filename = System.Uri.UnescapeDataString(this.File.GetNameForFileSystem());

            FieldCollection fields = _doc.Range.Fields;
            foreach (Field field in fields)
            {
                if (field.Type.Equals(ZenbeMex.Fields.FieldType.FieldDocProperty))
                {
                    // Only the node right after the field start is read as the field code;
                    // DocProperty fields that name an MFiles property are recalculated to show the
                    // values UpdateProperties set.
                    string fieldCode = field.Start.NextSibling.GetText();
                    if (fieldCode.Contains("MFiles_"))
                        field.Update();
                }
                else if (field.Type.Equals(ZenbeMex.Fields.FieldType.FieldHyperlink))
                {
                    FieldHyperlink hlink = field as FieldHyperlink;
                    // Only links that have both an address and a subaddress are checked.
                    if (hlink != null && !String.IsNullOrEmpty(hlink.Address) && !String.IsNullOrEmpty(hlink.SubAddress))
                    {
                        string address = System.Uri.UnescapeDataString(hlink.Address);

                        // For example, an address of "My%20Doc.docx" unescapes to "My Doc.docx".
                        // If that equals this file's name, the address is cleared and only the
                        // subaddress, which points within the document, remains.
                        if (address == filename)
                            // filter out hyperlinks that are trying to refer to this document.
                            hlink.Address = null;
                    }
                }
            }
            // The page layout is rebuilt after the edits above, so page-based output reflects
            // them.
            _doc.UpdatePageLayout();
        }

        /// <summary>
        /// Scans the code part of every field, stopping at its separator or end. The first run
        /// matching the pattern gives the property name. For example, the text DOCPROPERTY
        /// "MFiles_Title" yields MFiles_Title, which is added with an empty value if it is missing.
        /// </summary>
        private void UpdatePropertyManifest(Document doc)
        {
            // select Property placeholder, get Run next-siblings until an Quotation-delimiter is encountered
            // if next-sibling node in document contains "MFiles_" yet not in custom properties, add it.
            Regex r = new Regex(@"MFiles[^\""\r\n]*"); //regex to parse fieldChars to get property names

            NodeCollection fieldChars = doc.GetChildNodes(NodeType.FieldStart, true); // array of FieldNode
            foreach (FieldChar f in fieldChars)
            {
                for (Node n = f.NextSibling; n != null; n = n.NextSibling)
                {
                    if (n.NodeType == NodeType.FieldEnd)
                        break;

                    if (n.NodeType == NodeType.FieldSeparator)
                        break;

                    if (n.NodeType == NodeType.Run)
                    {
                        Run run = (Run)n;

                        if (r.IsMatch(run.Text))
                        {
                            String propName = r.Match(run.Text).Value; // first match with regex

                            if (doc.CustomDocumentProperties.Contains(propName))
                                break; // stop searching

                            doc.CustomDocumentProperties.Add(propName, "");
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every field, once a code run containing MFiles is seen, the first run after it
        /// becomes a formatting template. Each later run is swapped for a clone of that template
        /// carrying the later run's text, so the runs after it share the template's formatting.
        /// </summary>
        private void massageEmbeddedPropertyFormats()
        {
            /* cleaning up the docs in which there is something odd going on. */
            NodeCollection fieldChars = _doc.GetChildNodes(NodeType.FieldStart, true); // array of FieldNode
            foreach (FieldChar f in fieldChars)
            {
                bool foundProperty = false;
                bool inField = false;
                Run firstRun = null;
                for (Node n = f.NextSibling; n != null; n = n.NextSibling)
                {
                    if (n.NodeType == NodeType.FieldEnd)
                        break;

                    // Unlike the manifest scan, reaching the separator does not stop the walk; it
                    // only marks that the result part has begun.
                    if (n.NodeType == NodeType.FieldSeparator)
                        inField = true;

                    if (n.NodeType == NodeType.Run)
                    {
                        Run run = (Run)n;

                        if (!inField && run.Text.Contains("MFiles"))
                        {
                            foundProperty = true;
                        }
                        else if (foundProperty)
                        {
                            if (firstRun == null)
                                firstRun = run;
                            else
                            {
                                Run newRun = (Run)firstRun.Clone(true);

                                newRun.Text = run.Text;
                                run.ParentNode.InsertBefore(newRun, run);
                                run.Remove();
                                // Walking on from the inserted clone keeps the loop going, since
                                // the removed run no longer has siblings.
                                n = newRun;
                            }
                        }
                    }
                }
            }
        }

        private void setRevisionOptions(
                bool showRevisionMarks,
                bool showRevisionBars,
                bool showOriginalRevision)
        {
            // All three flags are written together, so no flag from the previous mode carries
            // over.
            RevisionOptions ro = _doc.LayoutOptions.RevisionOptions;
            ro.ShowRevisionMarks = showRevisionMarks;
            ro.ShowRevisionBars = showRevisionBars;
            ro.ShowOriginalRevision = showOriginalRevision;
        }
    }
}
