/*
 * Fixes, once at construction, the size limits and separator characters that a workbook context
 * uses. The column and field-length caps depend on the quoted flag. The field, record, array and
 * decimal separators, along with three feature flags, depend on invariant mode, the dialect and
 * the document format. In invariant mode the separators come from the workbook's settings.
 * Otherwise they follow a per-format table, and Unknown is resolved from the workbook only for the
 * Export and Import dialects.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal abstract class ConfigurationBase : EvalContext2
{
    /// <summary>
    /// The constructor does not set hasHeader, trimValues or ignoreEmpty, so they start false.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool hasHeader;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool trimValues;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool ignoreEmpty;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    public readonly Workbook Provider;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    public readonly Workbook3 Locale;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly bool QuotedOutput;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int MaxColumns;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int MaxFieldLength;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly ParseMode2 Dialect;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly bool UsesInvariantCulture;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly bool AllowMultiline;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly bool HasAlternateDelimiter;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly bool AllowNestedValues;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly DocumentFormat2 Kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly char DecimalSeparator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly char FieldSeparator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly char RecordSeparator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly char ArraySeparator;
    protected ConfigurationBase(Workbook workbook, ParseMode2 dialect, bool invariant, DocumentFormat2 kind, bool quoted)
    {
        this.Provider = workbook;
        this.Locale = workbook.GetWorksheets();
        this.UsesInvariantCulture = invariant;
        this.Dialect = dialect;
        this.Kind = kind;
        this.QuotedOutput = quoted;
        // Quoted output gets the smaller caps, 65535 columns and 255 characters, and unquoted
        // output gets 1048575 and 16383.
        if (quoted)
        {
            this.MaxColumns = 65535;
            this.MaxFieldLength = 255;
        }
        else
        {
            this.MaxColumns = 1048575;
            this.MaxFieldLength = 16383;
        }
        // In invariant mode all three flags are false and the return skips the format table, so
        // kind and dialect leave the separators unchanged.
        if (invariant)
        {
            CultureData settings = workbook.GetSettings();
            AnnotationSettings separators = settings.bsns();
            this.FieldSeparator = separators.ypc();
            this.RecordSeparator = separators.ypd();
            this.ArraySeparator = separators.ype();
            this.DecimalSeparator = settings.bsnp().brys().bejh();
            this.AllowMultiline = false;
            this.HasAlternateDelimiter = false;
            this.AllowNestedValues = false;
            return;
        }
        DocumentFormat2 format = kind;
        // Unknown with any other dialect stays Unknown and matches no case, so it falls through to
        // the defaults at the end.
        if (kind == DocumentFormat2.Unknown && (dialect == ParseMode2.Export || dialect == ParseMode2.Import))
        {
            format = workbook.GetFormat();
        }
        switch (format)
        {
            case DocumentFormat2.Xlsx:
            case DocumentFormat2.Xlsm:
            case DocumentFormat2.Xltx:
            case DocumentFormat2.Xltm:
            case DocumentFormat2.Xlsb:
                // Multiline is allowed only when the dialect is Export or Import.
                this.AllowMultiline = (dialect == ParseMode2.Export || dialect == ParseMode2.Import);
                this.HasAlternateDelimiter = false;
                this.AllowNestedValues = false;
                this.FieldSeparator = ',';
                this.RecordSeparator = ';';
                this.ArraySeparator = ',';
                this.DecimalSeparator = '.';
                return;
            case DocumentFormat2.Ods:
            case DocumentFormat2.Ots:
            case DocumentFormat2.Fods:
                this.AllowNestedValues = false;
                this.AllowMultiline = false;
                // Export and Import use ';' between fields, '|' between records and ';' in arrays.
                // Other dialects keep the comma defaults.
                if (dialect == ParseMode2.Export || dialect == ParseMode2.Import)
                {
                    this.HasAlternateDelimiter = true;
                    this.FieldSeparator = ';';
                    this.RecordSeparator = '|';
                    this.ArraySeparator = ';';
                }
                else
                {
                    this.HasAlternateDelimiter = false;
                    this.FieldSeparator = ',';
                    this.RecordSeparator = ';';
                    this.ArraySeparator = ',';
                }
                this.DecimalSeparator = '.';
                return;
            case DocumentFormat2.Sxc:
            case DocumentFormat2.Numbers:
                this.AllowMultiline = false;
                this.HasAlternateDelimiter = false;
                // Of the listed formats, only Sxc and Numbers allow nested values.
                this.AllowNestedValues = true;
                this.FieldSeparator = ',';
                this.RecordSeparator = ';';
                this.ArraySeparator = ',';
                this.DecimalSeparator = '.';
                return;
        }
        // Any format without a case lands here: comma fields, semicolon records, comma arrays and
        // a '.' decimal separator, with all flags off.
        this.AllowMultiline = false;
        this.HasAlternateDelimiter = false;
        this.AllowNestedValues = false;
        this.FieldSeparator = ',';
        this.RecordSeparator = ';';
        this.ArraySeparator = ',';
        this.DecimalSeparator = '.';
    }
    public void ResetCache()
    {
        this.bkyd = null;
    }
    [SpecialName]
    public override bool IsComplete()
    {
        return true;
    }
    [SpecialName]
    public override bool IsQuotedOutput()
    {
        return this.QuotedOutput;
    }
    public override Workbook GetProvider()
    {
        return this.Provider;
    }
    public override Workbook3 GetLocale()
    {
        return this.Locale;
    }
}
