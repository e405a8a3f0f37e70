namespace GalnoRas.Redaction.Redactions
{
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Runtime.InteropServices;
    using GalnoRas.Redaction.Integration;
    using GalnoRas.Redaction.Integration.Ocr;

    /// <summary>
    /// Represents a text redaction by regular expression. 
    /// </summary>
    [ComVisible(false)]
    public class RegexRedaction : TextRedaction
    {
        /// <summary>
        /// Creates redaction for matches of the expression.
        /// </summary>
        /// <param name="regex">Regular expression to search.</param>
        /// <param name="options">Replacement options which would be applied to all occurrences.</param>
        public RegexRedaction(Regex regex, ReplacementOptions options) : base(options)
        {
            this.RegularExpression = regex;
        }

        /// <summary>
        /// Gets text search with regular expression.
        /// </summary>
        public Regex RegularExpression { get; }

        /// <summary>
        /// Formats a user-readable description of this redaction.
        /// </summary>
        /// <returns>User-readable description of this redaction.</returns>
        public override string Description => string.Format("{0} (searching for \"{1}\")", base.Description, this.RegularExpression);

        /// <summary>
        /// Applies this redaction to a <see cref="T:GalnoRas.Redaction.Integration.DocumentFormatInstance" />.
        /// </summary>
        /// <param name="formatInstance">Target <see cref="T:GalnoRas.Redaction.Integration.DocumentFormatInstance" />.</param>
        /// <returns>A log entry with user-readable description of changes.</returns>
        public override RedactorLogEntry ApplyTo(DocumentFormatInstance formatInstance)
        {
            // Text is processed first, and its log entry is handed to the image step, whose return
            // value becomes the reported entry. For formats without text support the textual step
            // yields Skipped, yet images are still searched when a connector is set.
            var result = this.ProcessAsTextual(formatInstance, this.RegularExpression);

            // Without an OcrConnector, text inside images is not searched.
            if (this.OcrConnector != null)
            {
                result = ImageRedactionHelper.RedactImages(formatInstance, this, this.RegularExpression, result);
            }

            return result;
        }
    }
    
    /// <summary>
    /// Represents size and color options for drawning a region.
    /// </summary>
    [ComVisible(false)]
    public class RegionReplacementOptions
    {
        /// <summary>
        /// Constructs box options with specified size and color.
        /// </summary>
        /// <param name="fillColor"><see cref="Color"/> to draw box with. </param>
        /// <param name="size">Size of the box to draw.</param>
        public RegionReplacementOptions(Color fillColor, Size size)
        {
            this.FillColor = fillColor;
            this.Size = size;
        }

        /// <summary>
        /// Constructs box options with specified color and text which should be hidden inside.
        /// </summary>
        /// <param name="fillColor"><see cref="Color"/> to draw box with. </param>
        /// <param name="font"><see cref="Font"/> of text.</param>
        /// <param name="expectedText">Text in selected region.</param>
        public RegionReplacementOptions(Color fillColor, Font font, string expectedText)
        {
            this.FillColor = fillColor;
            // The box size is the measured extent of expectedText drawn in the given font. It
            // therefore matches that text, not whatever the region actually contains.
            this.Size = TextMeasurer.MeasureText(expectedText, font);
        }

        /// <summary>
        /// Gets the <see cref="Color"/> of drawn box.
        /// </summary>
        public Color FillColor { get; set; }

        /// <summary>
        /// Gets the <see cref="Size"/> of drawn box.
        /// </summary>
        public Size Size { get; set; }
    }
    
    /// <summary>
    /// Represents a page removal redaction.
    /// </summary>
    [ComVisible(false)]
    public class RemovePageRedaction : Redaction
    {
        /// <summary>
        /// Creates redaction for removal of pages.
        /// </summary>
        /// <param name="origin">Seek origin of the <paramref name="index"/> parameter.</param>
        /// <param name="index">Starting index.</param>
        /// <param name="count">Amount of pages.</param>
        public RemovePageRedaction(PageSeekOrigin origin, int index, int count)
        {
            this.Origin = origin;
            this.Index = index;
            this.Count = count;
        }

        /// <summary>
        /// Gets the seek origin of the <see cref="Index"/> parameter.
        /// </summary>
        public PageSeekOrigin Origin { get; }

        /// <summary>
        /// Gets the starting index.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets the amount of pages.
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// Applies this redaction to a <see cref="T:GalnoRas.Redaction.Integration.DocumentFormatInstance" />.
        /// </summary>
        /// <param name="formatInstance">Target <see cref="T:GalnoRas.Redaction.Integration.DocumentFormatInstance" />.</param>
        /// <returns>A log entry with user-readable description of changes.</returns>
        public override RedactorLogEntry ApplyTo(DocumentFormatInstance formatInstance)
        {
            var paginatedDocument = formatInstance as IPaginatedDocument;

            if (paginatedDocument != null)
            {
                // Index and Count are passed on unchecked. Their meaning depends on Origin and on
                // the format's RemovePages.
                return new RedactorLogEntry(this, paginatedDocument.RemovePages(this.Origin, this.Index, this.Count));
            }

            // Formats without pages produce a Skipped entry rather than throwing.
            return new RedactorLogEntry(this, RedactionResult.Skipped("This format does not support pagination."));
        }
    }
    
    /// <summary>
    /// Represents an options for text replacement at <see cref="TextRedaction"/>.
    /// </summary>
    [ComVisible(false)]
    public class ReplacementOptions
    {
        /// <summary>
        /// Creates text replacement options with custom replacement text.
        /// </summary>
        /// <param name="replacement">Replacement text.</param>
        public ReplacementOptions(string replacement)
        {
            this.ActionType = ReplacementType.ReplaceString;
            this.Replacement = replacement;
            // Filters starts as an empty array rather than null, and BoxColor keeps its default
            // value here.
            this.Filters = new RedactionFilter[0];
        }

        /// <summary>
        /// Creates text replacement options with drawn box instead of text.
        /// </summary>
        /// <param name="color">Color of the box.</param>
        public ReplacementOptions(Color color)
        {
            this.ActionType = ReplacementType.DrawBox;
            this.BoxColor = color;
            // Replacement stays null for a box replacement, and Filters again starts empty.
            this.Filters = new RedactionFilter[0];
        }

        /// <summary>
        /// Gets the type of replacement.
        /// </summary>
        public ReplacementType ActionType { get; private set; }

        /// <summary>
        /// Gets the replacement text
        /// </summary>
        public string Replacement { get; set; }

        /// <summary>
        /// Gets the color of the replacement box.
        /// </summary>
        public Color BoxColor { get; set; }

        /// <summary>
        /// Filters to be used with this redaction.
        /// </summary>
        public RedactionFilter[] Filters { get; set; }
        
        internal static ReplacementOptions CreateWithFilters(RedactionFilter[] filters)
        {
            // Builds a string replacement whose text is "default". A null filters array leaves the
            // empty default in place.
            var replacementOptions = new ReplacementOptions("default");
            if (filters != null)
            {
                replacementOptions.Filters = filters;
            }
            return replacementOptions;
        }        
    }
    
    /// <summary>
    /// Represents an abstract class for text redaction.
    /// </summary>
    [ComVisible(false)]
    public abstract class TextRedaction : Redaction
    {
        /// <summary>
        /// Creates text redaction with replacement options.
        /// </summary>
        /// <param name="actionOptions"><see cref="ReplacementOptions"/> to be used with this redaction.</param>
        protected TextRedaction(ReplacementOptions actionOptions)
        {
            this.ActionOptions = actionOptions;
        }

        /// <summary>
        /// Gets the options used during this redaction.
        /// </summary>
        public ReplacementOptions ActionOptions { get; }
		
        /// <summary>
        /// Gets or sets the connector used to recognize text in images.
        /// </summary>
        public IOcrConnector OcrConnector { get; set; }

        /// <summary>
        /// Processes textual content of file.
        /// </summary>
        /// <returns>Changes to the file.</returns>
        protected RedactorLogEntry ProcessAsTextual(DocumentFormatInstance formatInstance, Regex regex)
        {
            var textual = formatInstance as ITextualFormatInstance;

            if (textual != null)
            {
                // The expression comes in as a parameter instead of a field, so each subclass
                // supplies its own search.
                return new RedactorLogEntry(this, textual.ReplaceText(regex, this.ActionOptions));
            }

            // Formats without text support produce a Skipped entry rather than throwing.
            return new RedactorLogEntry(this, RedactionResult.Skipped("This format does not support text processing"));
        }
    }
    
    /// <summary>
    /// Represents a text replacement.
    /// </summary>
    [ComVisible(false)]
    public class TextReplacement
    {
        /// <summary>
        /// Creates a new text replacement instance.
        /// </summary>
        /// <param name="index">Index of replacement.</param>
        /// <param name="original">Text to be replaced.</param>
        /// <param name="replacement">Replacement text of the original.</param>
        public TextReplacement(int index, string original, string replacement)
        {
            this.Index = index;
            this.OriginalText = original;
            this.Replacement = replacement;
        }

        /// <summary>
        /// Gets the index of the text replacement.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets the original text.
        /// </summary>
        public string OriginalText { get; }

        /// <summary>
        /// Gets the replacement text.
        /// </summary>
        public string Replacement { get; }

        /// <summary>
        /// Formats a user-readable text representation of this instance.
        /// </summary>
        /// <returns>User-readable text representation of this instance.</returns>
        public override string ToString()
        {
            // For index 12, original "John" and replacement "[X]" this gives: In "John" was
            // replaced with "[X]" at 12.
            return string.Format("In \"{0}\" was replaced with \"{1}\" at {2}.", this.OriginalText, this.Replacement, this.Index);
        }
    }
}

namespace GalnoRas.Redaction
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using GalnoRas.Redaction.Configuration;
    using GalnoRas.Redaction.Exceptions;
    using GalnoRas.Redaction.Integration;
    using GalnoRas.Redaction.Options;

    /// <summary>
    /// Represents redactor for supported file formats.
    /// </summary>
    [ComVisible(false)]
    public sealed class Redactor : IDisposable, IPreviewable
    {
        private RedactionSession2 processor;

        /// <summary>
        /// Gets or sets the settings for the <see cref="Redactor"/> instance.
        /// </summary>
        private RedactorSettings Settings { get; set; }

        /// <summary>
        /// Opens a document from file.
        /// </summary>
        /// <param name="filePath">Path of the target file.</param>
        public Redactor(string filePath)
        {
            // Settings is never assigned in this constructor, so null settings reach Initialize
            // and the session.
            DocumentFormatConfiguration configuration;

            // The file is closed when this block ends, so detection and loading must finish
            // reading it inside the block.
            using (FileStream stream = File.OpenRead(filePath))
            {
                configuration = DetectFormat(stream, Path.GetExtension(filePath));

                this.SetProcessor(this.Load(stream, new LoadOptions(), configuration, filePath));
            }

            // Replaces the source name set during loading, which after rasterization is only a
            // bare "name.pdf". Save builds the output directory and file name from this value.
            this.GetProcessor().SetSourceName(filePath);
        }

        /// <summary>
        /// Opens a document from a stream.
        /// </summary>
        /// <param name="document">Source stream.</param>
        public Redactor(Stream document)
        {
            // Settings stays null here and the source name is null, so this document can be saved
            // only through Save(Stream, RasterizationOptions). This constructor does not close the
            // caller's stream.
            this.SetProcessor(this.Load(document, new LoadOptions(), DetectFormat(document), null));
        }

        /// <summary>
        /// Opens a document from file with custom <see cref="RedactorSettings">settings</see> and <see cref="LoadOptions">load options</see>.
        /// </summary>
        /// <param name="filePath">Path of the target file.</param>
        /// <param name="loadOptions">Advanced options for format detection and loading of the document.</param>
        /// <param name="settings">Advanced options for editing of the document.</param>
        public Redactor(string filePath, LoadOptions loadOptions, RedactorSettings settings)
        {
            this.Settings = settings;

            DocumentFormatConfiguration configuration;
            using (FileStream stream = File.OpenRead(filePath))
            {
                configuration = DetectFormat(stream, Path.GetExtension(filePath));
                this.SetProcessor(this.Load(stream, loadOptions, configuration, filePath));
            }

            // Must follow loading for the same reason as in the other file constructor: it
            // restores the full path as the source name.
            this.GetProcessor().SetSourceName(filePath);
        }

        /// <summary>
        /// Opens a document from a stream with custom <see cref="RedactorSettings">settings</see> and <see cref="LoadOptions">load options</see>.
        /// </summary>
        /// <param name="document">Source stream.</param>
        /// <param name="loadOptions">Advanced options for format detection and loading of the document.</param>
        /// <param name="settings">Advanced options for editing of the document.</param>
        public Redactor(Stream document, LoadOptions loadOptions, RedactorSettings settings)
        {
            this.Settings = settings;
            this.SetProcessor(this.Load(document, loadOptions, DetectFormat(document), null));
        }

        internal RedactionSession2 GetProcessor()
        {
            return this.processor;
        }

        internal void SetProcessor(RedactionSession2 processor)
        {
            this.processor = processor;
        }

        /// <summary>
        /// Opens a document from a stream with loading options and format settings.
        /// </summary>
        /// <param name="document">Source document stream.</param>
        /// <param name="loadOptions">Loading options.</param>
        /// <param name="configuration">Configuration of the document.</param>
        /// <param name="originalFilePath">An original path of the file.</param>
        private RedactionSession2 Load(Stream document, LoadOptions loadOptions, DocumentFormatConfiguration configuration, string originalFilePath)
        {
            if (configuration == null)
            {
                configuration = DetectFormat(document);
            }

            // The configured type must derive from DocumentFormatInstance and have a public
            // parameterless constructor. A new instance is created for every load.
            var formatInstance = Activator.CreateInstance(configuration.DocumentType) as DocumentFormatInstance;

            // Null and empty passwords are treated alike, and neither is assigned.
            if (!string.IsNullOrEmpty(loadOptions.Password))
            {
                formatInstance.Password = loadOptions.Password;
            }

            if (!string.IsNullOrEmpty(originalFilePath))
            {
                // Receives only the extension of the path, for example ".docx", not the full name.
                formatInstance.SetDocumentName(Path.GetExtension(originalFilePath));
            }

            // Initialize runs before Load so configuration and settings are in place when the
            // content is read.
            formatInstance.Initialize(configuration, this.Settings);
            formatInstance.Load(document);

            // Either condition sends the document through rasterization, so the session returned
            // from this branch wraps the rasterized PDF instead of the original format.
            if (loadOptions.PreRasterize || formatInstance.SupportsBinaryCheck())
            {
                var rasterizableDocument = formatInstance as IRasterizableDocument;

                if (rasterizableDocument == null)
                {
                    throw new DocumentFormatException("This type of documents does not support rasterization.");
                }

                var stream = new MemoryStream();

                rasterizableDocument.Rasterize(stream);
                // Rasterize leaves the position at the end of what it wrote. Rewinding lets the
                // reload read the PDF from its first byte.
                stream.Seek(0, SeekOrigin.Begin);

                var filename = string.Empty;
                if (!string.IsNullOrEmpty(originalFilePath))
                {
                    // Only a bare name such as "report.pdf" is kept, without the directory. The
                    // file constructors overwrite this source name with the full path once loading
                    // returns.
                    filename = Path.GetFileNameWithoutExtension(originalFilePath) + ".pdf";
                }

                // Reloads the rasterized copy as a PDF through this same method. The fresh
                // LoadOptions do not carry over the password or the PreRasterize flag. The format
                // comes from the ".pdf" lookup, and if that lookup returns null, the null check at
                // the top of this method falls back to content detection.
                return this.Load(
                    stream,
                    new LoadOptions(),
                    RedactorConfiguration.GetInstance().FindFormat(".pdf"),filename);
            }

            var holder = new RedactionSession2();
            holder.SetFormatInstance(formatInstance);
            holder.SetSettings(this.Settings);
            holder.SetSourceName(originalFilePath);

            return holder; 
        }
        
        /// <summary>
        /// Releases all resources used by a <see cref="Redactor"/>.
        /// </summary>
        public void Dispose()
        {
            if (this.GetProcessor() != null)
            {
                this.GetProcessor().Dispose();
            }
        }

        internal static DocumentFormatConfiguration DetectFormat(Stream stream)
        {
            return DetectFormat(stream, null);
        }

        internal static DocumentFormatConfiguration DetectFormat(Stream stream, string path)
        {
            DocumentFormatConfiguration formatConfiguration = null;

            var configuration = RedactorConfiguration.GetInstance();

            if (string.IsNullOrEmpty(path))
            {
                formatConfiguration = DetectFormat(configuration, stream);
            }
            else
            {
                // The extension takes priority over content, and the stream is not read when it
                // matches. Callers pass either a path or a bare extension; Path.GetExtension gives
                // ".docx" for both "a.docx" and ".docx". Content checks run only when the
                // extension is unknown or no path is given.
                formatConfiguration = configuration.FindFormat(Path.GetExtension(path));

                if (formatConfiguration == null)
                {
                    formatConfiguration = DetectFormat(configuration, stream);
                }
            }

            if (formatConfiguration == null)
            {
                throw new DocumentFormatException("The stream contains document, which format is not supported");
            }

            return formatConfiguration;
        }

        private static DocumentFormatConfiguration DetectFormat(RedactorConfiguration configuration, Stream stream)
        {
            var i= 0;
            // The stream must be seekable. It is rewound before each candidate and after each
            // check, so every check reads from the start and the following load also begins at
            // position 0.
            stream.Position = 0;

            DocumentFormatConfiguration formatConfiguration = null;

            // Candidates are tried in the order of AvailableFormats and the first that passes
            // wins, so that order decides which format claims content that several checks would
            // accept.
            do
            {
                var candidate = configuration.AvailableFormats[i];
                if ((Activator.CreateInstance(candidate.DocumentType) as DocumentFormatInstance).PerformBinaryCheck(stream))
                {
                    formatConfiguration = candidate;
                }
                stream.Position = 0;
                i++;
            }
            while (i < configuration.AvailableFormats.Count && formatConfiguration == null);

            return formatConfiguration;
        }

        /// <summary>
        /// Performs <paramref name="redaction"/> operation to opened document and returns <see cref="RedactorChangeLog"/>.
        /// </summary>
        /// <param name="redaction">Redaction policy to be performed.</param>
        /// <returns>Changes to the opened document.</returns>
        public RedactorChangeLog Apply(Redaction redaction)
        {
            // A single redaction is wrapped in a one-element array so it follows the same path as
            // the array overload.
            return this.GetProcessor().Redact(new[] { redaction });
        }

        /// <summary>
        /// Performs every <see cref="Redaction"/> operation to opened document from <paramref name="redactions"/> in order and returns <see cref="RedactorChangeLog"/>.
        /// </summary>
        /// <param name="redactions">Redaction policy to be performed.</param>
        /// <returns>Changes to the opened document.</returns>
        public RedactorChangeLog Apply(Redaction[] redactions)
        {
            return this.GetProcessor().Redact(redactions);
        }

        /// <summary>
        /// Performs every <see cref="Redaction"/> operation to opened document from the collection <paramref name="policy"/>, and returns <see cref="RedactorChangeLog"/>.
        /// </summary>
        /// <param name="policy">Redaction policy to be performed.</param>
        /// <returns>Changes to the opened document.</returns>
        public RedactorChangeLog Apply(RedactionPolicy policy)
        {
            return this.GetProcessor().Redact(policy.Redactions);
        }
        
        /// <summary>
        /// Saves current document to a default file.
        /// </summary>
        /// <returns>Path of the saved file.</returns>
        public string Save()
        {
            // This overload always rasterizes to PDF and adds the suffix, so the output name never
            // equals the source name.
            SaveOptions saveOptions = new SaveOptions();
            saveOptions.RasterizeToPDF = true;
            saveOptions.AddSuffix = true;
            return this.Save(saveOptions);
        }

        /// <summary>
        /// Saves current document to a file using <paramref name="saveOptions"/>.
        /// </summary>
        /// <param name="saveOptions">Saving options</param>
        /// <returns>Path of the saved file.</returns>
        public string Save(SaveOptions saveOptions)
        {
            // Documents opened from a stream have no source name, so there is no directory or file
            // name to derive the output path from.
            if (string.IsNullOrEmpty(this.GetProcessor().GetSourceName()))
            {
                throw new InvalidOperationException("This document was opened from a stream and requires a stream to save it.");
            }

            // Worked example: a source of "C:\docs\report.docx" with AddSuffix true,
            // RedactedFileSuffix "Redacted" and RasterizeToPDF true gives
            // "C:\docs\report_Redacted.pdf". With AddSuffix and RasterizeToPDF both false, the
            // name equals the source and the source file is overwritten.
            var filename = Path.Combine(Path.GetDirectoryName(this.GetProcessor().GetSourceName()),
                string.Format(
                    "{0}{1}{2}",
                    Path.GetFileNameWithoutExtension(this.GetProcessor().GetSourceName()),
                    saveOptions.AddSuffix ? "_" + saveOptions.RedactedFileSuffix : string.Empty,
                    saveOptions.RasterizeToPDF
                        ? ".pdf"
                        : Path.GetExtension(this.GetProcessor().GetSourceName())));

            // The whole document is rendered into memory first, so an exception while saving
            // leaves any existing target file as it was. File.WriteAllBytes then replaces that
            // file completely.
            using (MemoryStream stream = new MemoryStream())
            {
                this.Save(stream, saveOptions.Rasterization);

                File.WriteAllBytes(filename, stream.ToArray());
            }

            return filename;
        }

        /// <summary>
        /// Saves current document to stream with non-default image extraction options.
        /// </summary>
        /// <param name="document">Target stream to save to.</param>
        /// <param name="rasterizationOptions"><see cref="RasterizationOptions"/> of used format.</param>
        public void Save(Stream document, RasterizationOptions rasterizationOptions)
        {
            this.GetProcessor().SaveDocument(document, rasterizationOptions);
        }

        /// <inheritdoc />
        public void GeneratePreview(PreviewOptions previewOptions)
        {
            (this.GetProcessor().GetFormatInstance() as IPreviewable).GeneratePreview(previewOptions);
        }

        /// <summary>
        /// Gets general information about the document.
        /// </summary>
        /// <returns>Information about the document.</returns>
        public IDocumentInfo GetDocumentInfo()
        {
            // When access is refused, an empty password means none was supplied, and a non-empty
            // one means the supplied password did not open the document.
            if (this.GetProcessor().GetFormatInstance().IsAccessGranted())
            {
                return new DocumentInfo((this.GetProcessor().GetFormatInstance() as IPreviewable).GetDocumentInfo());
            }
            else if (string.IsNullOrEmpty(this.GetProcessor().GetFormatInstance().Password))
            {
                throw new PasswordRequiredException();
            }
            else
            {
                throw new IncorrectPasswordException();
            }
        }
    }
}

namespace GalnoRas.Redaction
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Represents change log for <see cref="Redactor"/>.
    /// </summary>
    [ComVisible(false)]
    public class RedactorChangeLog
    {
        /// <summary>
        /// Creates empty change log.
        /// </summary>
        public RedactorChangeLog()
        {
            this.RedactionLog = new List<RedactorLogEntry>();
        }

        /// <summary>
        /// Gets the status of this instance.
        /// </summary>
        public RedactionStatus Status
        {
            get
            {
                // Worked outcomes: an empty log is Applied, and {Applied, Skipped} is
                // PartiallyApplied. {Skipped, PartiallyApplied}, or a lone PartiallyApplied, is
                // Skipped because only fully applied entries keep the result above Skipped. Any
                // Failed entry ends the scan at once, whatever came before it.
                int skippedCount = 0;
                int partialCount = 0;
                int appliedCount = 0;

                for (int i = 0; i < RedactionLog.Count; i++)
                {
                    // The whole redaction process is considered failed if there is a redaction instance with a failed status.
                    if (RedactionLog[i].Result.Status == RedactionStatus.Failed)
                    {
                        return RedactionStatus.Failed;
                    }

                    switch (RedactionLog[i].Result.Status)
                    {
                        case RedactionStatus.Skipped:
                            skippedCount++;
                            break;
                        case RedactionStatus.PartiallyApplied:
                            partialCount++;
                            break;
                        case RedactionStatus.Applied:
                            appliedCount++;
                            break;
                    }
                }

                // The whole redaction process is considered fully applied if there is no skipped or only fully applied redactions.
                if (skippedCount == 0 && partialCount == 0)
                {
                    return RedactionStatus.Applied;
                }

                // The whole redaction process is considered skipped if none of the redactions was fully applied.
                if (appliedCount == 0)
                {
                    return RedactionStatus.Skipped;
                }

                // The whole redaction process is considered partial if there is a combination of applied, skipped, and partially applied redactions.
                return RedactionStatus.PartiallyApplied;
            }
        }

        /// <summary>
        /// Gets the log entries of the instance.
        /// </summary>
        public List<RedactorLogEntry> RedactionLog { get; }
    }
    
    /// <summary>
    /// Represents a performed <see cref="Redaction"/>'s log entry.
    /// </summary>
    [ComVisible(false)]
    public class RedactorLogEntry
    {
        /// <summary>
        /// Creates a log entry for <see cref="Redaction"/>.
        /// </summary>
        /// <param name="redaction">Performed redaction.</param>
        /// <param name="result">Result of the <see cref="Redaction"/>'s execution</param>
        public RedactorLogEntry(Redaction redaction, RedactionResult result)
        {
            this.Result = result;
            this.Redaction = redaction;
        }

        /// <summary>
        /// Gets the result of this redaction.
        /// </summary>
        public RedactionResult Result { get; }

        /// <summary>
        /// Gets the redaction which this log entry describes.
        /// </summary>
        public Redaction Redaction { get; }
    }
}
