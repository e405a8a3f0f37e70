/*
 * Wraps a loaded word-processing document so that watermarks can be added, pages described,
 * protection and encryption set, and the result saved. The constructor loads the native document
 * from the source stream, records its original save format and encryption state, and builds the
 * section tree that becomes this content's children. ApplyWatermark picks a target from the
 * options type: the whole document, one section, or the headers/footers of one or all sections.
 * Each route builds ProtectionSettings and ends in the search engine's AddWatermark. The
 * saveOptions field is shared state: Encrypt sets it, Decrypt clears it, and the SaveAs overloads
 * use it when present or otherwise save in the native format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenbeMex.Layout;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.WordProcessing;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Represents Word Processing document content.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class WordProcessingContent : Content, IWatermarkable
    {
        /// <summary>
        /// Save format matching the format the document was loaded from, stored as an int and cast
        /// back to SaveFormat wherever it is used.
        /// </summary>
        private readonly int _nativeFormat;
        /// <summary>
        /// Flags passed to WatermarkBuilder.CreateOptions for document-level watermarks; the
        /// header/footer path passes null instead.
        /// </summary>
        private readonly VisibilityFlags visibilityFlags = new VisibilityFlags();
        private readonly FileType fileType;
        private readonly bool isEncrypted;
        /// <summary>
        /// Null means save plainly in the native format; non-null carries the password and
        /// compliance options used by SaveAs.
        /// </summary>
        private ZenbeMex.Saving.SaveOptions saveOptions;
        private WordProcessingSectionCollection sections;
        private ZenbeMex.Document document;
        private LayoutCollector layoutCollector;

        internal WordProcessingContent(StreamSlice stream, IWatermarkApplier applier, ZenbeMex.FileFormatInfo formatInfo, WordProcessingLoadOptions loadOptions, WatermarkerSettings settings)
            : base(stream, applier, loadOptions, settings)
        {
            // Both flags are switched on once here and never changed afterwards in this class.
            visibilityFlags.IsEnabled(true);
            visibilityFlags.IsVisible(true);

            fileType = WordProcessingContentLoader.GetFileType(formatInfo.LoadFormat);
            isEncrypted = formatInfo.IsEncrypted;

            // The password is forwarded only when the format info reports encryption, so
            // unencrypted files load without one.
            SetDocument(LoadDocument(new ZenbeMex.Loading.LoadOptions()
            {
                LoadFormat = formatInfo.LoadFormat,
                Password = isEncrypted ? loadOptions.Password : null
            }));

            SetLayoutCollector(new LayoutCollector(GetDocument()));
            // Must run before the Encrypt call below, because Encrypt reads _nativeFormat to
            // choose its save options.
            _nativeFormat = (int)ZenbeMex.FileFormatUtil.LoadFormatToSaveFormat(GetDocument().OriginalLoadFormat);
            // Re-applies the opening password, so an encrypted input is saved encrypted again
            // unless Decrypt is called.
            if (isEncrypted)
            {
                this.Encrypt(loadOptions.Password);
            }

            // Sections wrap the native sections of the already loaded document, so the document
            // must exist before this step.
            SetSections(new WordProcessingSectionCollection(this, GetDocument().Sections, applier));
            SetChildren(Sections);
        }

        /// <summary>
        /// Gets a collection of document sections.
        /// </summary>
        public WordProcessingSectionCollection Sections => sections;

        internal void SetSections(WordProcessingSectionCollection value)
        {
            sections = value;
        }

        /// <summary>
        /// Gets a number of document pages.
        /// </summary>
        public int PageCount => GetDocument().PageCount;

        internal ZenbeMex.Document GetDocument()
        {
            return document;
        }

        private void SetDocument(ZenbeMex.Document value)
        {
            document = value;
        }

        internal LayoutCollector GetLayoutCollector()
        {
            return layoutCollector;
        }

        private void SetLayoutCollector(LayoutCollector value)
        {
            layoutCollector = value;
        }

        /// <summary>
        /// Sets a password required to open a WordProcessing file.
        /// </summary>
        /// <param name="password">The password to set.</param>
        /// <exception cref="ArgumentException">Thrown when <paramref name="password"/> is null or empty.</exception>
        /// <exception cref="EncryptionIsNotSupportedException">Thrown when encryption for specified <see cref="FileType"/> is not supported.</exception>
        public void Encrypt(string password)
        {
            ArgumentGuard2.RequireNotNullOrEmpty(nameof(password), password);
            // For example, a document loaded as Docx yields SaveFormat.Docx here, which
            // CreateSaveOptions maps to password-bearing OOXML options.
            var saveFormat = (ZenbeMex.SaveFormat)_nativeFormat;
            ZenbeMex.Saving.SaveOptions options = CreateSaveOptions(saveFormat, password);
            // A null result means the format is neither the Doc nor the OOXML family, so
            // encryption cannot be expressed for it.
            if (options == null)
            {
                var ex = new EncryptionIsNotSupportedException();
                GetSettings2().LogError(ex, "{0} format doesn't support encryption.", new object[] { saveFormat });

                throw ex;
            }

            saveOptions = options;
        }

        private void RemoveEncryption()
        {
            // Replaces saveOptions with password-free options: strict OOXML options for the OOXML
            // family, or null for any other format.
            ZenbeMex.Saving.SaveOptions options = CreateSaveOptions((ZenbeMex.SaveFormat)_nativeFormat);
            saveOptions = options;
        }

        /// <summary>
        /// Removes the password required to open the file.
        /// </summary>
        public void Decrypt() => saveOptions = null;

        /// <summary>
        /// Adds a watermark to the document content.
        /// </summary>
        /// <param name="watermark">The <see cref="Watermark"/> object that represents watermark.</param>
        internal override void ScanWatermark(Watermark watermark)
        {
            AddWatermarkWithEffects(watermark, null, null);
        }

        internal void AddWatermarkToPages(Watermark watermark, int pageNumber)
        {
            // Restricts the watermark to the single given page; no lock or password settings are
            // set.
            var protection = new ProtectionSettings();
            protection.SetPageNumbers(new int[] { pageNumber });
            var settings = new SettingsCollection(new SettingsBase[] { protection });
            GetSearchEngine().AddWatermark(this, watermark, settings);
        }

        internal AddWatermarkResult AddWatermarkWithEffects(Watermark watermark, IWordProcessingWatermarkEffects effects, ProtectionSettings protection)
        {
            // The builder combines the watermark, protection, effects and visibility flags into
            // one settings collection; protection and effects may be null, as in ScanWatermark.
            SettingsCollection settings = WatermarkBuilder.CreateOptions(watermark, protection, effects, visibilityFlags, this);
            return GetSearchEngine().AddWatermark(this, watermark, settings);
        }

        /// <summary>
        /// Protect and restrict access to the Document with a password
        /// </summary>
        /// <param name="protectionType">The type of protection to apply.</param>
        /// <param name="password">The password that removes the protection.</param>
        public void Protect(WordProcessingProtectionType protectionType, string password)
        {
            ArgumentGuard2.RequireNotNullOrEmpty(nameof(password), password);
            GetDocument().Protect(protectionType, password);
        }

        /// <summary>
        /// Removes protection from WordProcessing Document
        /// </summary>
        public void Unprotect()
        {
            GetDocument().Unprotect();
        }

        /// <summary>
        /// Saves the Word Processing document to a file.
        /// </summary>
        /// <param name="filePath">Save path. </param>
        internal override void SaveAs(string filePath)
        {
            SaveAs(filePath, new WordProcessingSaveOptions());
        }

        internal override void SaveAs(string filePath, SaveOptions options)
        {
            // Without stored options the document is saved in its original format; the options
            // argument does not affect either branch.
            if (this.saveOptions == null)
            {
                GetDocument().Save(filePath, (ZenbeMex.SaveFormat)_nativeFormat);
                return;
            }

            GetDocument().Save(filePath, this.saveOptions);
        }

        /// <summary>
        /// Saves the Word Processing document to a stream.
        /// </summary>
        /// <param name="stream">The stream to save the document to.</param>
        internal override void SaveAs(Stream stream)
        {
            SaveAs(stream, new WordProcessingSaveOptions());
        }

        internal override void SaveAs(Stream stream, SaveOptions options)
        {
            ArgumentGuard2.RequireNotNull(nameof(stream), stream);
            // Checks every Shape node in the whole tree, including nested ones; a single match
            // triggers the step below.
            if (GetDocument().GetChildNodes(ZenbeMex.NodeType.Shape, true).Any(IsUnsupportedShape))
            {
                // This changes the stored saveOptions, so it also affects any later save of this
                // content.
                RemoveEncryption();
            }

            if (saveOptions == null)
            {
                GetDocument().Save(stream, (ZenbeMex.SaveFormat)_nativeFormat);
                return;
            }

            GetDocument().Save(stream, this.saveOptions);
        }

        internal override void ApplyWatermark(Watermark watermark, WatermarkOptions options)
        {
            // A blank or whitespace folder path leaves font sources untouched.
            if (watermark is TextWatermark textWatermark && !string.IsNullOrWhiteSpace(textWatermark.Font.FolderPath))
            {
                // This sets the static DefaultInstance, not a setting on this document, and
                // combines system fonts with the given folder, searched recursively.
                ZenbeMex.Fonts.FontSettings.DefaultInstance.SetFontsSources(new ZenbeMex.Fonts.FontSourceBase[]
                {
                    new ZenbeMex.Fonts.SystemFontSource(),
                    new ZenbeMex.Fonts.FolderFontSource(textWatermark.Font.FolderPath, true)
                });
            }

            switch (options)
            {
                case WordProcessingWatermarkPagesOptions pagesOptions:
                {
                    var protection = new ProtectionSettings();
                    protection.SetPageNumbers(pagesOptions.PageNumbers);
                    protection.SetLocked(pagesOptions.IsLocked);
                    protection.SetLockType(pagesOptions.LockType);
                    protection.SetPassword(pagesOptions.Password);
                    protection.Name = pagesOptions.Name;
                    protection.AlternativeText = pagesOptions.AlternativeText;
                    // When the page list is empty and the watermark's PagesSetup is not specified,
                    // the list becomes null, the same page-number state the other branches use.
                    if (protection.GetPageNumbers() != null)
                    {
                        if (protection.GetPageNumbers().Length == 0 && !watermark.PagesSetup.Specified)
                        {
                            protection.SetPageNumbers(null);
                        }
                    }
                    AddWatermarkWithEffects(watermark, pagesOptions.Effects, protection);
                    break;
                }
                case WordProcessingWatermarkSectionOptions sectionOptions:
                {
                    var protection = new ProtectionSettings();
                    protection.SetPageNumbers(null);
                    protection.SetLocked(sectionOptions.IsLocked);
                    protection.SetLockType(sectionOptions.LockType);
                    protection.SetPassword(sectionOptions.Password);
                    protection.Name = sectionOptions.Name;
                    protection.AlternativeText = sectionOptions.AlternativeText;
                    // A section index of -1 targets the whole document; any other value indexes
                    // into Sections and must be in range.
                    if (sectionOptions.SectionIndex == -1)
                    {
                        AddWatermarkWithEffects(watermark, sectionOptions.Effects, protection);
                    }
                    else
                    {
                        Sections[sectionOptions.SectionIndex].AddWatermark(watermark, protection, sectionOptions.Effects);
                    }

                    break;
                }
                case WordProcessingWatermarkHeaderFooterOptions headerFooterOptions:
                {
                    var protection = new ProtectionSettings();
                    protection.SetPageNumbers(null);
                    protection.SetLocked(headerFooterOptions.IsLocked);
                    protection.SetLockType(headerFooterOptions.LockType);
                    protection.SetPassword(headerFooterOptions.Password);
                    protection.Name = headerFooterOptions.Name;
                    protection.AlternativeText = headerFooterOptions.AlternativeText;
                    // A section index of -1 adds the watermark to the chosen header/footer type in
                    // every section, one call per section.
                    if (headerFooterOptions.SectionIndex == -1)
                    {
                        foreach (WordProcessingSection section in Sections)
                        {
                            section.HeadersFooters[headerFooterOptions.HeaderFooterType].AddWatermarkWithEffects(
                                watermark,
                                headerFooterOptions.Effects,
                                protection);
                        }
                    }
                    else
                    {
                        Sections[headerFooterOptions.SectionIndex]
                            .HeadersFooters[headerFooterOptions.HeaderFooterType]
                            .AddWatermarkWithEffects(watermark, headerFooterOptions.Effects, protection);
                    }
                    break;
                }
                default:
                    // Any other options type, including null, falls back to a plain document-level
                    // watermark with no effects or protection.
                    ScanWatermark(watermark);
                    break;
            }
        }

        internal override void GeneratePreview(PreviewOptions options) => new PreviewRenderer5(options, GetDocument()).Convert();

        internal override IDocumentInfo GetDocumentInfo()
        {
            try
            {
                // PageCount is read again on every loop test; each page size comes from the native
                // page info in points.
                var pages = new List<PageInfo>(PageCount);
                for (int pageIndex = 0; pageIndex < PageCount; pageIndex++)
                {
                    var size = GetDocument().GetPageInfo(pageIndex).SizeInPoints;
                    // Page numbers are 1-based, so page index 0 is reported as page 1.
                    pages.Add(new PageInfo(pageIndex + 1, size.Width, size.Height));
                }

                return new DocumentInfo3(fileType, isEncrypted, PageCount, GetSource().GetLength(), pages);
            }
            catch
            {
                return DocumentInfo3.Empty;
            }
        }

        internal override FileType GetFileType()
        {
            return fileType;
        }

        internal override void OnPrepare()
        {
            // A document with no sections gets no evaluation mark at all.
            if (Sections.Count <= 0)
            {
                return;
            }
            else
            {
                // Next(0, 2) returns 0 or 1, so each branch is taken about half the time: 1
                // inserts the text label, 0 adds the evaluation watermark.
                if ((new System.Random()).Next(0, 2) > 0)
                {
                    var section = Sections[0].GetNativeSection();
                    // Ensures the first section has a Body before the label is inserted into it.
                    CreateChildBody(section);
                    ZenbeMex.Paragraph paragraph1 = CreateOfficeTrialLabel(@"Evaluation only. Created with GalnoRas.Watermark. Copyright 2024 Example Vendor Inc.");
                    // The label goes before the first existing body node, or becomes the only
                    // child of an empty body.
                    if (section.Body.HasChildNodes) section.Body.InsertBefore(paragraph1, section.Body.FirstChild);
                    else section.Body.AppendChild(paragraph1);
                }
                else
                    ScanWatermark(EvaluationLimits.CreateEvaluationWatermark());
            }
        }

        private static ZenbeMex.Saving.SaveOptions CreateSaveOptions(ZenbeMex.SaveFormat saveFormat, string password)
        {
            // Doc and Dot use the binary format's options, while the five OOXML formats use strict
            // ISO 29500 compliance; any other format returns null, which makes Encrypt throw.
            ArgumentGuard2.RequireNotNullOrEmpty(nameof(password), password);
            switch (saveFormat)
            {
                case ZenbeMex.SaveFormat.Doc:
                case ZenbeMex.SaveFormat.Dot:
                    return new ZenbeMex.Saving.DocSaveOptions(saveFormat) { Password = password };
                case ZenbeMex.SaveFormat.Docx:
                case ZenbeMex.SaveFormat.Docm:
                case ZenbeMex.SaveFormat.Dotx:
                case ZenbeMex.SaveFormat.Dotm:
                case ZenbeMex.SaveFormat.FlatOpc:
                    return new ZenbeMex.Saving.OoxmlSaveOptions(saveFormat) { Password = password, Compliance = ZenbeMex.Saving.OoxmlCompliance.Iso29500_2008_Strict };
            }

            return null;
        }

        private static ZenbeMex.Saving.SaveOptions CreateSaveOptions(ZenbeMex.SaveFormat saveFormat)
        {
            // Same OOXML mapping as the password overload but without a password; Doc, Dot and all
            // other formats return null.
            switch (saveFormat)
            {
                case ZenbeMex.SaveFormat.Docx:
                case ZenbeMex.SaveFormat.Docm:
                case ZenbeMex.SaveFormat.Dotx:
                case ZenbeMex.SaveFormat.Dotm:
                case ZenbeMex.SaveFormat.FlatOpc:
                    return new ZenbeMex.Saving.OoxmlSaveOptions(saveFormat) { Compliance = ZenbeMex.Saving.OoxmlCompliance.Iso29500_2008_Strict };
            }
            return null;
        }

        private ZenbeMex.Paragraph CreateOfficeTrialLabel(string text)
        {
            // Both the paragraph and the run are created against this document so they can be
            // inserted into its tree.
            ZenbeMex.Paragraph paragraphLabel = new ZenbeMex.Paragraph(GetDocument());
            ZenbeMex.Run run = new ZenbeMex.Run(GetDocument(), text);

            run.Font.Color = System.Drawing.Color.Red;
            run.Font.Size = 10;
            run.Font.Name = "Arial";
            run.Font.Bold = true;
            paragraphLabel.AppendChild(run);

            return paragraphLabel;
        }

        private void CreateChildBody(ZenbeMex.Section section)
        {
            if (section.Body == null)
            {
                section.AppendChild(new ZenbeMex.Body(GetDocument()));
            }
        }

        private ZenbeMex.Document LoadDocument(ZenbeMex.Loading.LoadOptions options)
        {
            // Reads from the source's base stream, using the content settings that the loader
            // receives.
            Stream stream = GetSource().GetBaseStream();
            return DocumentLoader5.LoadDocumentFromStreamWithOptions(stream, options, GetSettings2());
        }
    }
}
