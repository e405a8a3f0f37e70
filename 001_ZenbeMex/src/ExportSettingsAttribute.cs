/*
 * Declares a class-level attribute, at most one per class, that carries export options as settable
 * properties for other code to read. The parameterless constructor leaves every property at its
 * type default. The flags constructor either applies a preset or leaves the defaults. Every
 * property is hidden from the debugger's variable view, and the constructor assigns nothing else.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
internal sealed class ExportSettingsAttribute : BaseMarkerAttribute
{
    public ExportSettingsAttribute()
    {
    }

    /// <summary>
    /// Only two flag values are accepted: Standard applies a preset, and None keeps the same
    /// defaults as the parameterless constructor. Any other value, including a combination that
    /// matches neither case, throws ArgumentOutOfRangeException.
    /// </summary>
    public ExportSettingsAttribute(ExportFlags flags)
    {
        switch (flags)
        {
            // The preset assigns only ThrowOnError, Nesting and Alignment. IndentStyle is a
            // separate property and keeps its default.
            case ExportFlags.Standard:
                this.ThrowOnError = true;
                this.Nesting = IndentMode.Indented;
                this.Alignment = SchemaContext.Lenient;
                break;
            case ExportFlags.None:
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077879416));
        }
    }

    /// <summary>
    /// Properties the constructors never assign keep their defaults: false, null or zero. For
    /// example, MaxDepth and BufferSize start at 0, and Separator starts at '\0'.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool UseCache { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool AllowRecursion { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Type[] KnownTypes { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int MaxDepth { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ValueConverter4 Converter { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IndentMode IndentStyle { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IgnoreCase { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool SkipEmpty { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool KeepOrder { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int BufferSize { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SchemaContext Alignment { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TextEncoder TextEncoding { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool ThrowOnError { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IndentMode Nesting { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ValueValidator Validator { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool TrimValues { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Compact { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NameResolverBase2 NameResolver { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NameFormatter Namer { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool UseHeader { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public char Separator { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Priority { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ScopeKind Scope { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Verbose { get; set; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Label { get; set; }
}
