/*
 * Represents the CSS 'position' property as an immutable struct holding a byte id, with one static
 * instance per keyword from 0 (static) to 7 (unset). Revision turns the id back into its keyword
 * text, and both Serialize overloads pass that text with the property name to CssWriter. Equality,
 * hashing and the operators compare only the id. TryFromKeyword maps case-insensitive text to an
 * instance. LayoutContext2 holds a font provider, a processor, an enabled flag and a page size
 * that callers read and set.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;

internal struct CssPosition2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssPosition2>
{
    /// <summary>
    /// The name
    /// </summary>
    /// <remarks>
    /// 9.3.1 'Choosing A Positioning Scheme: 'position' Property'
    /// <para>https://www.w3.org/TR/CSS2/propidx.html</para>
    /// <para>https://developer.mozilla.org/en-US/docs/Web/CSS/position</para>
    /// </remarks>
    public const string Name = "position";

    /// <summary>
    /// The id is the struct's only state. default(CssPosition2) has id 0 and so equals Static.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte id;

    /// <summary>
    /// The static
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPosition2 Static = new CssPosition2(0);
    /// <summary>
    /// The relative
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPosition2 Relative = new CssPosition2(1);
    /// <summary>
    /// The absolute
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPosition2 Absolute = new CssPosition2(2);
    /// <summary>
    /// The fixed
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPosition2 Fixed = new CssPosition2(3);
    /// <summary>
    /// The sticky
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPosition2 Sticky = new CssPosition2(4);
    /// <summary>
    /// The inherit
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPosition2 Inherit = new CssPosition2(5);
    /// <summary>
    /// The initial
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPosition2 Initial = new CssPosition2(6);
    /// <summary>
    /// The unset
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPosition2 Unset = new CssPosition2(7);

    /// <summary>
    /// The private constructor is called only by the static fields above, so ids stay in the range
    /// 0 to 7.
    /// </summary>
    private CssPosition2(byte id) : this()
    {
        this.id = id;
    }

    /// <inheritdoc />
    public string Version => Name;

    /// <inheritdoc />
    public bool IsDeprecated => false;

    /// <inheritdoc />
    public ValueKind Origin => ValueKind.Keyword;

    /// <inheritdoc />
    public bool HashKey => id == Static.id;

    /// <inheritdoc />
    public bool IsStable => id >= Inherit.id && id <= Unset.id;

    /// <inheritdoc />
    public string Revision
    {
        get
        {
            // Each case must match the id given to the static field of the same keyword; the names
            // are ordered so that id 2 gives "absolute".
            switch (this.id)
            {
                case 0: return "static";
                case 1: return "relative";
                case 2: return "absolute";
                case 3: return "fixed";
                case 4: return "sticky";
                case 5: return "inherit";
                case 6: return "initial";
                case 7: return "unset";
                // This is reached only if an id outside 0 to 7 were ever created.
                default: throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.id));
            }
        }
    }

    /// <inheritdoc />
    public string Serialize(FormatOptions a) => CssWriter.FormatDeclaration(Name, this.Revision, a);

    /// <inheritdoc />
    public void Serialize(FormatOptions a, System.IO.TextWriter b) => CssWriter.FormatDeclaration(Name, this.Revision, a, b);

    /// <inheritdoc />
    public bool Equals(CssPosition2 other) => this.id == other.id;

    /// <inheritdoc />
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => this.Equals(other);

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (obj == null) return false;

        // Objects of any other type, including other IVersionedItem implementations, compare
        // unequal.
        if (obj is CssPosition2 position)
            return this.Equals(position);

        return false;
    }

    /// <inheritdoc />
    public override int GetHashCode() => this.id.GetHashCode();

    /// <inheritdoc />
    public static bool operator ==(CssPosition2 a, CssPosition2 b) => a.Equals(b);

    /// <inheritdoc />
    public static bool operator !=(CssPosition2 a, CssPosition2 b) => !a.Equals(b);

    /// <summary>
    /// Tries the get enumerated value from string keyword.
    /// </summary>
    /// <param name="keyword">The keyword.</param>
    public static CssPosition2? TryFromKeyword(string keyword)
    {
        // Only the five positioning keywords are recognised. "inherit", "initial", "unset" and
        // null all return null, so "ABSOLUTE" gives Absolute but "inherit" does not give Inherit.
        if ("static".Equals(keyword, StringComparison.OrdinalIgnoreCase)) return CssPosition2.Static;
        if ("relative".Equals(keyword, StringComparison.OrdinalIgnoreCase)) return CssPosition2.Relative;
        if ("absolute".Equals(keyword, StringComparison.OrdinalIgnoreCase)) return CssPosition2.Absolute;
        if ("fixed".Equals(keyword, StringComparison.OrdinalIgnoreCase)) return CssPosition2.Fixed;
        if ("sticky".Equals(keyword, StringComparison.OrdinalIgnoreCase)) return CssPosition2.Sticky;
        return null;
    }
}

/// <summary>
/// Carries layout settings. The enabled flag and the page size are mutable; the font provider and
/// processor are fixed when the object is built.
/// </summary>
internal sealed class LayoutContext2
{
    private bool enabled;
    private readonly IFontProvider context;
    private readonly IProcessor formatter;
    /// <summary>
    /// The page size starts as Size.Empty, which is 0 by 0, until SetPageSize is called.
    /// </summary>
    private System.Drawing.Size pageSize = System.Drawing.Size.Empty;

    public LayoutContext2(IFontProvider styleManager, IProcessor formatter)
    {
        this.context = styleManager;
        // A null processor is replaced by NullEventSink.Instance, so GetFormatter never returns
        // null.
        this.formatter = formatter != null ? formatter : NullEventSink.Instance;
    }

    public bool GetEnabled() => this.enabled;
    public void SetEnabled(bool value) => this.enabled = value;

    public IFontProvider GetContext() => this.context;

    public IProcessor GetFormatter() => this.formatter;

    public System.Drawing.Size GetPageSize() => this.pageSize;
    public void SetPageSize(System.Drawing.Size value) => this.pageSize = value;
}
