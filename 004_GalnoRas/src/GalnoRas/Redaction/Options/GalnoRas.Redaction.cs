/*
 * Holds the option objects and redaction types that a redactor run consumes. A RedactionPolicy is
 * read from XML into an array of Redaction objects through RedactionPolicyRegistry, and can be
 * written back the same way. Each redaction's ApplyTo receives a DocumentFormatInstance and probes
 * it with an `as` cast for the capability interface it needs. If the format lacks it, the
 * redaction returns a Skipped result instead of throwing; otherwise it calls that interface and
 * wraps the outcome in a RedactorLogEntry. SaveOptions owns one RasterizationOptions, whose
 * Enabled flag is the storage behind RasterizeToPDF.
 */
namespace GalnoRas.Redaction.Options
{
    /// <summary>
    /// Collects page range, PDF compliance level and per-kind image transforms, and tracks whether
    /// the page index or count was ever assigned through its setter.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RasterizationOptions
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int pageIndex;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int pageCount;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<AdvancedRasterizationOptions, ImageTransform> advancedOptions;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool enabled;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool pageIndexDirty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool pageCountDirty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PdfComplianceLevel compliance;
        
        /// <summary>
        /// Page index and count stay 0 with both dirty flags false. Enabled starts true here, but
        /// SaveOptions turns it off right after creating its own instance.
        /// </summary>
        public RasterizationOptions()
        {
            Enabled = true;
            Compliance = PdfComplianceLevel.Auto;
            advancedOptions = new System.Collections.Generic.Dictionary<AdvancedRasterizationOptions, ImageTransform>();
        }
        
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }
        
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                pageIndex = value;
                // The flag is raised even when the value does not change, so setting PageIndex = 0
                // on a fresh object still marks it as chosen.
                SetPageIndexDirty(true);
            }
        }
        
        internal bool IsPageIndexDirty()
        {
            return pageIndexDirty;
        }
        
        /// <summary>
        /// Internal so callers in the assembly can clear the flag again, for example after
        /// consuming the value.
        /// </summary>
        internal void SetPageIndexDirty(bool value)
        {
            pageIndexDirty = value;
        }
        
        public int PageCount
        {
            get
            {
                return pageCount;
            }
            set
            {
                pageCount = value;
                // Same rule as PageIndex: any assignment, including an unchanged value, marks the
                // count as set.
                SetPageCountDirty(true);
            }
        }
        
        internal bool IsPageCountDirty()
        {
            return pageCountDirty;
        }
        
        internal void SetPageCountDirty(bool value)
        {
            pageCountDirty = value;
        }
        
        public PdfComplianceLevel Compliance
        {
            get
            {
                return compliance;
            }
            set
            {
                compliance = value;
            }
        }
        
        /// <summary>
        /// Counts keys rather than transforms, so it is true as soon as any kind has been added,
        /// even if the stored value is null.
        /// </summary>
        public bool HasAdvancedOptions
        {
            get
            {
                return advancedOptions.Count > 0;
            }
        }
        
        /// <summary>
        /// Supplies an empty parameter map so the transform constructor always gets a non-null
        /// dictionary from this path.
        /// </summary>
        public void AddAdvancedOption(AdvancedRasterizationOptions optionType)
        {
            AddAdvancedOption(optionType, new System.Collections.Generic.Dictionary<string, string>());
        }
        
        /// <summary>
        /// The parameters go unchanged to the chosen transform's constructor. A kind outside the
        /// four handled cases leaves value null, and that null is still stored under its key.
        /// </summary>
        public void AddAdvancedOption(AdvancedRasterizationOptions optionType, System.Collections.Generic.Dictionary<string, string> parameters)
        {
            ImageTransform value = null;
            switch (optionType)
            {
                case AdvancedRasterizationOptions.Tilt:
                    value = new RandomRotationEffect(parameters);
                    break;
                case AdvancedRasterizationOptions.Border:
                    value = new BorderRenderer(parameters);
                    break;
                case AdvancedRasterizationOptions.Grayscale:
                    value = new GrayscaleRenderer(parameters);
                    break;
                case AdvancedRasterizationOptions.Noise:
                    value = new RandomSpotRenderer(parameters);
                    break;
            }
            // Indexer assignment overwrites instead of throwing on duplicates: adding Noise twice
            // keeps only the second RandomSpotRenderer.
            advancedOptions[optionType] = value;
        }
    }
}
namespace GalnoRas.Redaction.Options
{
    /// <summary>
    /// Bundles the logger, the callback consulted about redactions, and the OCR connector.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RedactorSettings
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ILogger logger;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Redaction.Redactions.IRedactionCallback redactionCallback;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Redaction.Integration.Ocr.IOcrConnector ocrConnector;
        
        public RedactorSettings(ILogger logger, GalnoRas.Redaction.Redactions.IRedactionCallback callback, GalnoRas.Redaction.Integration.Ocr.IOcrConnector ocrConnector)
        {
            // A null logger becomes a NullLogger and a null callback becomes a
            // RedactionAcceptCallback, so both are non-null after construction. OcrConnector stays
            // null when none is passed, and the setters below accept null without substitution.
            Logger = logger ?? new NullLogger();
            RedactionCallback = callback ?? new RedactionAcceptCallback();
            OcrConnector = ocrConnector;
        }
        
        public ILogger Logger
        {
            get
            {
                return logger;
            }
            set
            {
                logger = value;
            }
        }
        
        public GalnoRas.Redaction.Redactions.IRedactionCallback RedactionCallback
        {
            get
            {
                return redactionCallback;
            }
            set
            {
                redactionCallback = value;
            }
        }
        
        public GalnoRas.Redaction.Integration.Ocr.IOcrConnector OcrConnector
        {
            get
            {
                return ocrConnector;
            }
            set
            {
                ocrConnector = value;
            }
        }
    }
}
namespace GalnoRas.Redaction.Options
{
    /// <summary>
    /// Controls output naming and whether the result is rasterized. Its RasterizationOptions
    /// instance is created once and kept for the object's lifetime.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SaveOptions
    {
        /// <summary>
        /// Fallback returned by RedactedFileSuffix whenever no non-empty suffix has been set.
        /// </summary>
        public const string SaveSuffix = "Redacted";
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool addSuffix;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string redactedFileSuffix = string.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RasterizationOptions rasterization;
        
        /// <summary>
        /// Overrides the true default from the RasterizationOptions constructor, so a plain
        /// SaveOptions does not rasterize unless asked.
        /// </summary>
        public SaveOptions()
        {
            SetRasterization(new RasterizationOptions());
            Rasterization.Enabled = false;
        }
        
        /// <summary>
        /// Chains to this() first so Rasterization exists before RasterizeToPDF writes through it.
        /// </summary>
        public SaveOptions(bool rasterizeToPdf, string suffix) : 
                this()
        {
            RasterizeToPDF = rasterizeToPdf;
            // A null or empty suffix leaves AddSuffix false. For example, new SaveOptions(true,
            // "") gives RasterizeToPDF true, AddSuffix false, and RedactedFileSuffix "Redacted".
            if (!string.IsNullOrEmpty(suffix))
            {
                AddSuffix = true;
                RedactedFileSuffix = suffix;
            }
        }
        
        public bool AddSuffix
        {
            get
            {
                return addSuffix;
            }
            set
            {
                addSuffix = value;
            }
        }
        
        public string RedactedFileSuffix
        {
            get
            {
                // Never returns null or empty. Setting null or "" reverts to "Redacted", while
                // "Clean" returns "Clean".
                return string.IsNullOrEmpty(redactedFileSuffix) ? SaveSuffix : redactedFileSuffix;
            }
            set
            {
                redactedFileSuffix = value;
            }
        }
        
        /// <summary>
        /// Has no field of its own. Reading or writing it is the same as using
        /// Rasterization.Enabled, so changing either one changes both.
        /// </summary>
        public bool RasterizeToPDF
        {
            get
            {
                return Rasterization.Enabled;
            }
            set
            {
                Rasterization.Enabled = value;
            }
        }
        
        /// <summary>
        /// Only a getter is public. The instance cannot be swapped from outside, but its properties
        /// remain mutable.
        /// </summary>
        public RasterizationOptions Rasterization
        {
            get
            {
                return rasterization;
            }
        }
        
        private void SetRasterization(RasterizationOptions value)
        {
            rasterization = value;
        }
    }
}
namespace GalnoRas.Redaction
{
    /// <summary>
    /// Plain holder for a page's width, height and number; values are stored without any checks.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PageInfo
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int width;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int height;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int pageNumber;
        
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }
        
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }
        
        public int PageNumber
        {
            get
            {
                return pageNumber;
            }
            set
            {
                pageNumber = value;
            }
        }
    }
}
namespace GalnoRas.Redaction
{
    /// <summary>
    /// Base for every redaction. A subclass decides in ApplyTo whether the format instance supports
    /// it and reports the outcome as a log entry.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class Redaction
    {
        public abstract RedactorLogEntry ApplyTo(GalnoRas.Redaction.Integration.DocumentFormatInstance formatInstance);
        
        /// <summary>
        /// Defaults to the runtime type name, for example "AnnotationRedaction". Subclasses prepend
        /// base.Description to their own details.
        /// </summary>
        public virtual string Description
        {
            get
            {
                return GetType().Name;
            }
        }
    }
}
namespace GalnoRas.Redaction
{
    /// <summary>
    /// Ordered set of redactions that can be loaded from or saved to XML.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RedactionPolicy
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Redaction[] redactions;
        
        /// <summary>
        /// Uses an empty array rather than null, so Redactions is non-null for a default policy.
        /// The array constructor stores whatever reference it receives.
        /// </summary>
        public RedactionPolicy()
        {
            SetRedactions(new Redaction[0]);
        }
        
        public RedactionPolicy(Redaction[] redactions)
        {
            SetRedactions(redactions);
        }
        
        public Redaction[] Redactions
        {
            get
            {
                return redactions;
            }
        }
        
        private void SetRedactions(Redaction[] value)
        {
            redactions = value;
        }
        
        /// <summary>
        /// The file stream is disposed as soon as parsing finishes, including when parsing throws.
        /// </summary>
        public static RedactionPolicy Load(string filePath)
        {
            RedactionPolicy result;
            using (System.IO.FileStream stream = System.IO.File.OpenRead(filePath))
            {
                result = Load((System.IO.Stream)stream);
            }
            return result;
        }
        
        public static RedactionPolicy Load(System.IO.Stream input)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities while loading
            // the policy.
            document.XmlResolver = null;
            document.Load(input);
            RedactionPolicy result = new RedactionPolicy();
            // Turning XML elements into Redaction instances is left entirely to
            // RedactionPolicyRegistry.ParsePolicy.
            result.SetRedactions(RedactionPolicyRegistry.ParsePolicy(document));
            return result;
        }
        
        /// <summary>
        /// File.Create overwrites any existing file at that path.
        /// </summary>
        public void Save(string filePath)
        {
            using (System.IO.FileStream stream = System.IO.File.Create(filePath))
            {
                Save((System.IO.Stream)stream);
            }
        }
        
        public void Save(System.IO.Stream output)
        {
            // The registry builds the serialized form from the current array. The caller's stream
            // is written to but not closed here.
            RedactionPolicyRegistry.SerializePolicy(this.Redactions).Save(output);
        }
    }
}
namespace GalnoRas.Redaction
{
    /// <summary>
    /// Outcome of one redaction. Instances come only from the static factories because the
    /// constructor is private.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RedactionResult
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RedactionStatus status;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string errorMessage;
        
        /// <summary>
        /// The description argument is what ErrorMessage later returns.
        /// </summary>
        private RedactionResult(string description, RedactionStatus status)
        {
            SetStatus(status);
            SetErrorMessage(description);
        }
        
        public RedactionStatus Status
        {
            get
            {
                return status;
            }
        }
        
        private void SetStatus(RedactionStatus value)
        {
            status = value;
        }
        
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }
        
        private void SetErrorMessage(string value)
        {
            errorMessage = value;
        }
        
        public static RedactionResult Skipped(string description)
        {
            return new RedactionResult(description, RedactionStatus.Skipped);
        }
        
        public static RedactionResult Partial(string description)
        {
            return new RedactionResult(description, RedactionStatus.PartiallyApplied);
        }
        
        public static RedactionResult Failed(string description)
        {
            return new RedactionResult(description, RedactionStatus.Failed);
        }
        
        /// <summary>
        /// Uses an empty message, so a successful result has an empty rather than null
        /// ErrorMessage. The other factories pass through whatever they are given, including null.
        /// </summary>
        public static RedactionResult Successful()
        {
            return new RedactionResult(string.Empty, RedactionStatus.Applied);
        }
    }
}
namespace GalnoRas.Redaction.Redactions
{
    /// <summary>
    /// Rewrites annotation text that matches a regular expression, on formats that expose
    /// annotations.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AnnotationRedaction : GalnoRas.Redaction.Redaction
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Text.RegularExpressions.Regex expression;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string replacement;
        
        public AnnotationRedaction(System.Text.RegularExpressions.Regex regex, string replacement)
        {
            SetExpression(regex);
            SetReplacement(replacement);
        }
        
        public System.Text.RegularExpressions.Regex Expression
        {
            get
            {
                return expression;
            }
        }
        
        private void SetExpression(System.Text.RegularExpressions.Regex value)
        {
            expression = value;
        }
        
        public string Replacement
        {
            get
            {
                return replacement;
            }
        }
        
        private void SetReplacement(string value)
        {
            replacement = value;
        }
        
        public override string Description
        {
            get
            {
                // Regex.ToString yields the pattern. With pattern "foo" and replacement "[x]",
                // this reads: AnnotationRedaction (replacing "foo" with "[x]").
                return string.Format("{0} (replacing \"{1}\" with \"{2}\")", base.Description, Expression, Replacement);
            }
        }
        
        public override RedactorLogEntry ApplyTo(GalnoRas.Redaction.Integration.DocumentFormatInstance formatInstance)
        {
            // The `as` cast gives null for formats without IAnnotatedDocument, which leads to a
            // Skipped entry rather than an exception.
            GalnoRas.Redaction.Integration.IAnnotatedDocument document = formatInstance as GalnoRas.Redaction.Integration.IAnnotatedDocument;
            return document != null ? new RedactorLogEntry(this, document.RedactAnnotation(Expression, Replacement)) : new RedactorLogEntry(this, RedactionResult.Skipped("This format does not support annotations"));
        }
    }
}
namespace GalnoRas.Redaction.Redactions
{
    /// <summary>
    /// Replaces regex matches inside one spreadsheet column. The replacement text and action type
    /// come from the TextRedaction base through ActionOptions.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CellColumnRedaction : GalnoRas.Redaction.Redactions.TextRedaction
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Text.RegularExpressions.Regex pattern;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Redaction.Redactions.CellFilter filter;
        
        public CellColumnRedaction(GalnoRas.Redaction.Redactions.CellFilter filter, System.Text.RegularExpressions.Regex regEx, GalnoRas.Redaction.Redactions.ReplacementOptions options) : 
                base(options)
        {
            SetPattern(regEx);
            SetFilter(filter);
        }
        
        public System.Text.RegularExpressions.Regex Pattern
        {
            get
            {
                return pattern;
            }
        }
        
        private void SetPattern(System.Text.RegularExpressions.Regex value)
        {
            pattern = value;
        }
        
        public GalnoRas.Redaction.Redactions.CellFilter Filter
        {
            get
            {
                return filter;
            }
        }
        
        private void SetFilter(GalnoRas.Redaction.Redactions.CellFilter value)
        {
            filter = value;
        }
        
        public override string Description
        {
            get
            {
                // Shows the sheet index when one is set, otherwise the sheet name. Filter must be
                // non-null here or this getter throws.
                return string.Format("{0} (replacing \"{1}\" with filter [\"{2}\"::\"{3}\"])", base.Description, Pattern, Filter.HasWorkSheetIndex ? Filter.WorkSheetIndex.ToString() : Filter.WorkSheetName, Filter.ColumnIndex);
            }
        }
        
        public override RedactorLogEntry ApplyTo(GalnoRas.Redaction.Integration.DocumentFormatInstance formatInstance)
        {
            // DrawBox is rejected before the format is even checked, so it is skipped on every
            // format.
            if (ActionOptions.ActionType == ReplacementType.DrawBox)
            {
                return new RedactorLogEntry(this, RedactionResult.Skipped("DrawBox replacement is not supported!"));
            }
            GalnoRas.Redaction.Integration.ICellularFormatInstance instance = formatInstance as GalnoRas.Redaction.Integration.ICellularFormatInstance;
            if (instance == null)
            {
                return new RedactorLogEntry(this, RedactionResult.Skipped("This format does not support cells API"));
            }
            // With neither a sheet index nor a sheet name, the overload without a sheet argument
            // is used.
            if ((!Filter.HasWorkSheetIndex) && string.IsNullOrEmpty(Filter.WorkSheetName))
            {
                return new RedactorLogEntry(this, instance.ReplaceInColumn(Pattern, ActionOptions.Replacement, Filter.ColumnIndex));
            }
            // An index takes precedence over a name when both are set. A name is resolved to an
            // index through the format instance itself.
            int sheetIndex = Filter.HasWorkSheetIndex ? Filter.WorkSheetIndex : instance.GetSheetIndex(Filter.WorkSheetName);
            return new RedactorLogEntry(this, instance.ReplaceInColumn(Pattern, ActionOptions.Replacement, Filter.ColumnIndex, sheetIndex));
        }
    }
}
namespace GalnoRas.Redaction.Redactions
{
    /// <summary>
    /// Selects a column, and optionally a worksheet by index or by name. -1 means "not set" for
    /// both indexes.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CellFilter
    {
        /// <summary>
        /// Sentinel for an unset index. The constructor and HasWorkSheetIndex use the literal -1,
        /// which equals this value.
        /// </summary>
        public const int NoIndex = -1;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string workSheetName;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int workSheetIndex;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int columnIndex;
        
        /// <summary>
        /// Starts with no sheet index, no column and a null sheet name, so CellColumnRedaction
        /// takes its no-sheet path unless something is assigned.
        /// </summary>
        public CellFilter()
        {
            WorkSheetIndex = -1;
            ColumnIndex = -1;
        }
        
        public string WorkSheetName
        {
            get
            {
                return workSheetName;
            }
            set
            {
                workSheetName = value;
            }
        }
        
        public int WorkSheetIndex
        {
            get
            {
                return workSheetIndex;
            }
            set
            {
                workSheetIndex = value;
            }
        }
        
        /// <summary>
        /// Only -1 counts as unset, so any other value, including -2, is treated as a real index.
        /// </summary>
        public bool HasWorkSheetIndex
        {
            get
            {
                return WorkSheetIndex != -1;
            }
        }
        
        public int ColumnIndex
        {
            get
            {
                return columnIndex;
            }
            set
            {
                columnIndex = value;
            }
        }
    }
}
namespace GalnoRas.Redaction.Redactions
{
    /// <summary>
    /// Removes annotations whose text matches the expression, on formats that expose annotations.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DeleteAnnotationRedaction : GalnoRas.Redaction.Redaction
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Text.RegularExpressions.Regex expression;
        
        public DeleteAnnotationRedaction(System.Text.RegularExpressions.Regex regex)
        {
            SetExpression(regex);
        }
        
        public System.Text.RegularExpressions.Regex Expression
        {
            get
            {
                return expression;
            }
        }
        
        private void SetExpression(System.Text.RegularExpressions.Regex value)
        {
            expression = value;
        }
        
        public override string Description
        {
            get
            {
                return string.Format("{0} (matching \"{1}\")", base.Description, Expression);
            }
        }
        
        public override RedactorLogEntry ApplyTo(GalnoRas.Redaction.Integration.DocumentFormatInstance formatInstance)
        {
            GalnoRas.Redaction.Integration.IAnnotatedDocument document = formatInstance as GalnoRas.Redaction.Integration.IAnnotatedDocument;
            // Same capability probe as AnnotationRedaction, but calls DeleteAnnotations. Formats
            // without annotations produce a Skipped entry.
            return document != null ? new RedactorLogEntry(this, document.DeleteAnnotations(Expression)) : new RedactorLogEntry(this, RedactionResult.Skipped("This format does not support annotations"));
        }
    }
}
namespace GalnoRas.Redaction.Redactions
{
    /// <summary>
    /// Blanks every value of a metadata item, after the format instance accepts the change.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EraseMetadataRedaction : GalnoRas.Redaction.Redactions.MetadataRedaction
    {
        public override string Description
        {
            get
            {
                return string.Format("{0} (erasing \"{1}\")", base.Description, Filter.ToString());
            }
        }
        
        /// <summary>
        /// Returns true for every item, so this check excludes nothing. Which items reach ApplyTo
        /// is decided by the MetadataRedaction base.
        /// </summary>
        protected override bool IsApplicableTo(GalnoRas.Redaction.Integration.MetadataItem item)
        {
            return true;
        }
        
        protected override RedactorLogEntry ApplyTo(GalnoRas.Redaction.Integration.MetadataItem item, GalnoRas.Redaction.Integration.IMetadataAccess metadata)
        {
            // Treats the metadata accessor as the DocumentFormatInstance and asks it to accept a
            // Metadata/Cleanup redaction described by the item's current value.
            if ((metadata as GalnoRas.Redaction.Integration.DocumentFormatInstance).IsRedactionAccepted(new GalnoRas.Redaction.RedactionDescription(RedactionType.Metadata, RedactionActionType.Cleanup, item.ActualValue)))
            {
                // Works on a clone so the original item is left as it was. Each value is blanked
                // in place, keeping the count: values ["A", "B"] become ["", ""].
                GalnoRas.Redaction.Integration.MetadataItem newValue = item.CreateClone();
                for (int i = 0; i < newValue.Values.Count; i++)
                {
                    newValue.Values[i] = string.Empty;
                }
                return new RedactorLogEntry(this, metadata.ChangeMetadata(newValue));
            }
            // A refused change is reported as Skipped, not Failed, and the metadata is not
            // touched.
            return new RedactorLogEntry(this, RedactionResult.Skipped("Redaction rejected by user"));
        }
    }
}
