/*
 * Several independent helpers live here. A serializer picks a shared preset by context index, and
 * a rule adds one named attribute per note reference. A holder pairs a document with settings.
 * TabStopInfo2 resolves how far the next tab reaches from a start position, using hanging indents,
 * explicit stops or the default grid. A generic value base maps its CLR type to a JSON token kind.
 * LinkRewriter filters and rewrites links against a settable current base and records the internal
 * paths it resolves.
 */
using System;
using ZenbeMex;
class ParagraphStyleDefaults : BaseSerializer
{
    /// <summary>
    /// Shared by every instance and filled once by the static constructor; only slot 1 is assigned
    /// in the code shown.
    /// </summary>
    static readonly SlotArray presets;
    internal ParagraphStyleDefaults(ChartContext4 context) : base(context)
    {
        // The context index selects the slot, so each instance gets whatever entry the shared
        // array holds for that index.
        SetPreset(presets[context.GetIndex()]);
    }
    static ParagraphStyleDefaults()
    {
        presets = new SlotArray();
        // Slot 1 holds an entry with no gradient, line or effect definition.
        presets[1] = new ColorPresetEntry((ThemeColorGradient)null, (LineDefinition)null, (EffectDefinition)null);
    }
}
class NoteRenderer : RuleBase
{
    public NoteRenderer()
    {
    }
    protected override void WriteNoteReference(IStyledNode2 node, RuleSink sink)
    {
        // Each note reference yields exactly one named attribute with the default value kind.
        sink.Add((PropertyItem2)new NamedAttribute(StringTable2.Lookup(-2076939897), ValueKind3.Default));
    }
}
class LayoutContext2
{
    readonly BlockKind document;
    readonly KeyAlgorithm settings;
    public LayoutContext2(BlockKind document, KeyAlgorithm settings)
    {
        this.document = document;
        this.settings = settings;
    }
    public BlockKind GetDocument()
    {
        return document;
    }
    public KeyAlgorithm GetSettings()
    {
        return settings;
    }
}
/// <summary>
/// Immutable result of tab resolution; position is a distance from the caller's start, and
/// int.MaxValue marks a tab that cannot be placed. Instances come only from ForParagraphTab and
/// ForTabStop because the constructor is private.
/// </summary>
class TabStopInfo2
{
    readonly int position;
    readonly TabAlignment alignment;
    readonly TabLeader leader;
    readonly bool explicitStop;
    readonly bool fallbackStop;
    TabStopInfo2(int position, TabAlignment alignment, TabLeader leader, bool explicitStop, bool fallbackStop)
    {
        this.position = position;
        this.alignment = alignment;
        this.leader = leader;
        this.explicitStop = explicitStop;
        this.fallbackStop = fallbackStop;
    }
    /// <summary>
    /// Preference order: a hanging-indent tab on the first line, then the next explicit stop, then
    /// the default grid. Example with start 100, no leading, no usable stop and a default stop of
    /// 720: position 100, grid distance 620, returned as a fallback stop of 620.
    /// </summary>
    internal static TabStopInfo2 ForParagraphTab(LayoutNode2 node, LayoutEntity entity, int start, int indentOffset, bool forceZero, bool skipRounding)
    {
        bool isFloat = entity.GetFontKind() == CharType.Float;
        ParagraphFormat3 format;
        int tabIndex, hangingTab, position;
        int leading = entity.GetLeadingSpacing();
        position = start + leading;
        format = node.GetParagraph().GetParagraphFormat();
        bool useHanging;
        // List-tab handling applies only to float entities; the non-short-circuit & evaluates both
        // sides.
        bool listTab = format.TextBoxOptions().HasListTab() & isFloat;
        int defaultDistance = GetDefaultTabDistance(node.GetOwner().GetRoot().GetBody().GetDefaultTabStop(), position, node.GetBody().AllowNegativeTabs(), forceZero, skipRounding);
        tabIndex = FindTabIndex(position, isFloat, listTab, format);
        // Measured from position, which already includes leading; -1 means no stop was found.
        int nextTabDistance = tabIndex < 0 ? -1 : format.TextBoxOptions().GetPositions()[tabIndex] - position;
        // Negated so that a negative first-line indent, which is a hanging indent, becomes a
        // positive value here.
        int hangingIndent = -node.GetParagraph().GetFirstLineIndent();
        if (node.IsFirstLine() && hangingIndent > 0)
        {
            if (isFloat || !entity.IsFlagged())
            {
                BodyHelper body;
                bool noTab;
                // Floats can skip the indent offset when the body says to ignore it.
                int offset = isFloat && node.GetBody().IgnoreIndentForFloats() ? 0 : indentOffset;
                // Because position is start plus leading, this reduces to left indent plus hanging
                // indent minus start minus offset; with left 720, hanging 360, start 0 and offset
                // 0 it gives 1080.
                hangingTab = leading + node.GetParagraph().GetLeftIndent() + hangingIndent - position - offset;
                if (listTab)
                {
                    // A missing stop gives -1, so Max then falls back to the hanging distance.
                    return new TabStopInfo2(System.Math.Max(nextTabDistance, hangingTab), TabAlignment.Left, TabLeader.None, false, false);
                }
                else
                {
                    // && binds tighter than ||, so a zero distance is accepted only for floats.
                    if (hangingTab > 0 || isFloat && hangingTab == 0)
                    {
                        body = node.GetBody();
                        noTab = (tabIndex < 0);
                        if (body.SuppressHangingTab())
                        {
                            useHanging = false;
                        }
                        else if (isFloat && format.HasTabs() && body.UseDefaultForFloats())
                        {
                            // In this mode the hanging tab wins only when no explicit stop exists
                            // and it lands before the next grid step.
                            useHanging = noTab && hangingTab < defaultDistance;
                        }
                        else
                        {
                            // Example: next stop 500 away and hanging distance 300, so 300 wins;
                            // with a next stop 200 away, the explicit stop is used below.
                            useHanging = noTab || hangingTab < nextTabDistance;
                        }
                        if (useHanging)
                        {
                            return new TabStopInfo2(hangingTab, TabAlignment.Left, TabLeader.None, false, false);
                        }
                    }
                }
            }
        }
        if (tabIndex >= 0)
        {
            // Floats are always left-aligned regardless of the stored alignment.
            TabAlignment alignment = isFloat ? TabAlignment.Left : format.TextBoxOptions().GetAlignments()[tabIndex];
            // Unlike nextTabDistance, this is measured from start, so leading is included.
            return new TabStopInfo2(format.TextBoxOptions().GetPositions()[tabIndex] - start, alignment, format.TextBoxOptions().GetLeaders()[tabIndex], true, false);
        }
        else
        {
            // Leading is added back because the grid distance was computed from start plus
            // leading.
            return new TabStopInfo2(leading + defaultDistance, TabAlignment.Left, TabLeader.None, false, true);
        }
    }
    /// <summary>
    /// Returns the list tab index directly when asked. For floats it returns the first stop if that
    /// stop is not before position. Otherwise it returns the first stop strictly after position
    /// that is neither a bar tab nor the list tab, or -1.
    /// </summary>
    static int FindTabIndex(int position, bool isFloat, bool listTab, ParagraphFormat3 format)
    {
        if (listTab)
        {
            return format.TextBoxOptions().GetListTabIndex();
        }
        if ((format.TextBoxOptions().GetCount() > 0 && !(format.TextBoxOptions().GetPositions()[0] < position)) & isFloat)
        {
            return 0;
        }
        for (int i = 0; i < format.TextBoxOptions().GetCount(); i++)
        {
            if (format.TextBoxOptions().GetPositions()[i] > position && format.TextBoxOptions().GetAlignments()[i] != TabAlignment.Bar && i != format.TextBoxOptions().GetListTabIndex())
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Resolves a tab stop already placed in the line. Each alignment gives a target edge and a
    /// minimum room the tab needs; Left needs none, Center needs the leading spacing, Right needs
    /// leading plus trailing.
    /// </summary>
    internal static TabStopInfo2 ForTabStop(LayoutNode2 node, TabLeaderFactory tab, int start)
    {
        TabAlignment alignment = tab.GetAlignment();
        int target, minimum;
        switch (alignment)
        {
            case TabAlignment.Left:
                target = node.Left();
                minimum = 0;
                break;
            case TabAlignment.Center:
                if (tab.GetRelativeTo() == 0)
                {
                    // The target is the midpoint between the node's left edge and the container
                    // width, shifted left by half of a positive first-line indent on the first
                    // line.
                    target = (node.GetContainer().Width() + node.Left()) / 2;
                    if (node.IsFirstLine() && node.GetParagraph().GetFirstLineIndent() > 0)
                    {
                        target -= node.GetParagraph().GetFirstLineIndent() / 2;
                    }
                }
                else
                {
                    target = node.GetContainer().Width() / 2;
                }
                minimum = tab.GetLeadingSpacing();
                break;
            case TabAlignment.Right:
                // Clamped so a right tab never targets beyond the container width.
                target = System.Math.Min(GetRightEdge(node), node.GetContainer().Width());
                minimum = tab.GetLeadingSpacing() + tab.GetTrailingSpacing();
                break;
            default:
                // Any alignment other than Left, Center or Right is rejected.
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076980941));
        }
        int distance = target - start;
        if (distance < minimum)
        {
            // Example: target 500, start 480, minimum 40 gives 20, which is too little room. The
            // distance becomes 0 only if this tab is the first leaf of the node's first child;
            // otherwise it is int.MaxValue, which IsUnbounded reports.
            distance = (object)NodeNavigator2.FirstLeaf(node.GetFirstChild()) == (object)tab ? 0 : int.MaxValue;
        }
        return new TabStopInfo2(distance, tab.GetAlignment(), tab.GetTabLeader(), true, false);
    }
    static int GetRightEdge(LayoutNode2 node)
    {
        if (!node.IsRightToLeft())
        {
            return node.Right();
        }
        // In right-to-left layout the edge is mirrored: container width minus the left offset.
        return node.GetContainer().Width() - node.Left();
    }
    internal int GetPosition()
    {
        return position;
    }
    internal TabAlignment GetAlignment()
    {
        return alignment;
    }
    internal TabLeader GetLeader()
    {
        return leader;
    }
    internal bool HasExplicitStop()
    {
        return explicitStop;
    }
    internal bool IsFallbackStop()
    {
        return fallbackStop;
    }
    internal bool IsUnbounded()
    {
        return this.GetPosition() == int.MaxValue;
    }
    /// <summary>
    /// Returns the distance to the next multiple of tabStop, or 0 when tabStop is not positive.
    /// Example: position 1000 and stop 720 give ceil(1.39)·720 − 1000 = 440; for -100 the ceiling
    /// is 0, giving 100.
    /// </summary>
    static int GetDefaultTabDistance(int tabStop, int position, bool allowNegative, bool forceZero, bool skipRounding)
    {
        if (tabStop <= 0)
        {
            return 0;
        }
        int distance = (int)System.Math.Ceiling((double)position / (double)tabStop) * tabStop - position;
        if (distance == 0)
        {
            // Only an exact multiple reaches here. The choice is between staying put (0) and
            // advancing a full stop.
            int error = 0;
            if (!skipRounding)
            {
                int positionUnits = UnitConverter.ToTwips(position);
                int tabUnits = UnitConverter.ToTwips(tabStop);
                // Compares the converted position with the converted multiple; a nonzero error
                // means the two disagree after conversion.
                error = position / tabStop * tabUnits - positionUnits;
            }
            // | binds tighter than ||. Example: position 1440, stop 720 and skipRounding give
            // error 0, so the result is 720 unless forceZero is set or a negative position is
            // allowed.
            distance = (allowNegative && position < 0 && error == 0) | forceZero || error > 0 ? 0 : tabStop;
        }
        return distance;
    }
}
abstract class TypedValueBase<T> : VariantValue
{
    internal readonly T Value;
    protected TypedValueBase(T value, DebugFlag? flag) : base(flag)
    {
        Value = value;
    }

    /// <summary>
    /// Computed once per closed generic type, so HasMappedType costs only a field read.
    /// </summary>
    static readonly JsonTokenType? mappedType = MapType(typeof(T));
    internal static bool HasMappedType()
    {
        return mappedType.HasValue;
    }
    /// <summary>
    /// Enums map to null, and nullables unwrap recursively, so int? maps as Int32 to Number. The
    /// listed date, time, identifier, Uri and Version types map to String, as do string and char;
    /// bool maps to Boolean. Other type codes map to null.
    /// </summary>
    static JsonTokenType? MapType(Type type)
    {
        if (type.IsEnum)
        {
            return null;
        }
        Type underlying = System.Nullable.GetUnderlyingType(type);
        if (underlying != null)
        {
            return MapType(underlying);
        }
        if (type == typeof(System.DateTime) || type == typeof(System.DateTimeOffset) || type == typeof(System.TimeSpan) || type == typeof(System.Guid) || type == typeof(System.Uri) || type == typeof(System.Version))
        {
            return JsonTokenType.String;
        }
        switch (System.Type.GetTypeCode(type))
        {
            case System.TypeCode.Boolean:
                return JsonTokenType.Boolean;
            case System.TypeCode.SByte:
                return JsonTokenType.Number;
            case System.TypeCode.Byte:
                return JsonTokenType.Number;
            case System.TypeCode.Int16:
                return JsonTokenType.Number;
            case System.TypeCode.UInt16:
                return JsonTokenType.Number;
            case System.TypeCode.Int32:
                return JsonTokenType.Number;
            case System.TypeCode.UInt32:
                return JsonTokenType.Number;
            case System.TypeCode.Int64:
                return JsonTokenType.Number;
            case System.TypeCode.UInt64:
                return JsonTokenType.Number;
            case System.TypeCode.Single:
                return JsonTokenType.Number;
            case System.TypeCode.Double:
                return JsonTokenType.Number;
            case System.TypeCode.Decimal:
                return JsonTokenType.Number;
            case System.TypeCode.String:
                return JsonTokenType.String;
            case System.TypeCode.Char:
                return JsonTokenType.String;
            default:
                return default(JsonTokenType?);
        }
    }
    /// <summary>
    /// Debugger-facing view exposing formatted text, display text and the raw value; the owner
    /// field itself is hidden from the debugger.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    sealed class Accessor
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public TypedValueBase<T> owner;
        public Accessor(TypedValueBase<T> value)
        {
            owner = value;
        }
        public string GetText()
        {
            // Formats with a null serialization context.
            return ((DataValue)owner).Format((SerializationContext)null);
        }
        public string GetDisplayText()
        {
            return owner.ToDisplayString();
        }
        public T GetValue()
        {
            return owner.Value;
        }
    }
}
class LinkRewriter : IStringCheck
{
    /// <summary>
    /// Null until the setter overload runs; Normalize and Escape both read it, so it must be set
    /// first.
    /// </summary>
    string currentBase;
    /// <summary>
    /// Holds each qualifying lowercased path once, in the order Normalize first resolved it.
    /// </summary>
    internal readonly System.Collections.Generic.List<string> collectedPaths = new System.Collections.Generic.List<string>();
    readonly string basePath;
    readonly RecordIndex index;
    readonly UniqueSet<string> excluded;
    readonly PathEncoder encoder;
    readonly UniqueSet<string> seen = new UniqueSet<string>();
    internal LinkRewriter(string basePath, RecordIndex index, UniqueSet<string> excluded, PathEncoder encoder)
    {
        this.basePath = basePath;
        this.index = index;
        this.excluded = excluded;
        this.encoder = encoder;
    }
    public bool IsValid(string link)
    {
        // A link matching the base path is always accepted before the prefix checks.
        if (PathUtil.IsSamePath(link, basePath))
        {
            return true;
        }
        // Otherwise the link is rejected if it equals the looked-up string or begins,
        // case-insensitively, with any of five looked-up prefixes.
        return !(link == StringTable2.Lookup(-2076957806) || link.StartsWith(StringTable2.Lookup(-2076320858), System.StringComparison.OrdinalIgnoreCase) || link.StartsWith(StringTable2.Lookup(-2076320823), System.StringComparison.OrdinalIgnoreCase) || link.StartsWith(StringTable2.Lookup(-2076320774), System.StringComparison.OrdinalIgnoreCase) || link.StartsWith(StringTable2.Lookup(-2076320780), System.StringComparison.OrdinalIgnoreCase) || link.StartsWith(StringTable2.Lookup(-2076320796), System.StringComparison.OrdinalIgnoreCase));
    }
    public string Normalize(string link)
    {
        // A valid suffix replaces the whole link before any further checks.
        string suffix = PathUtil.GetPathSuffix(link);
        if (StringHelper.IsValid(suffix))
        {
            link = suffix;
        }
        if (UriPathHelper.IsPrefixedPath(link))
        {
            // Prefixed links keep only their fragment, encoded against the current base, behind
            // the same looked-up string that IsValid tests for equality.
            link = StringTable2.Lookup(-2076957806) + encoder.Encode(CurrentBase(), UriPathHelper.GetFragment(link));
        }
        else
        {
            string path = UriPathHelper.StripFragment(link);
            string fragment = UriPathHelper.GetFragment(link);
            // The path is lowercased, converted to internal form and hex-unescaped before
            // combining; the fragment keeps its original case.
            string target = DocumentHelpers.ToInternalForm(path.ToLowerInvariant());
            target = UriPathHelper.UnescapeHex(target);
            if (StringHelper.IsValid(target) && !UriPathHelper.IsUriLike(target))
            {
                string combined = PathUtil.CombinePath(CurrentBase(), target);
                // Encoding includes the fragment only when one is present.
                link = StringHelper.IsValid(fragment) ? encoder.Encode(combined, fragment) : encoder.Encode(combined);
                link = StringTable2.Lookup(-2076957806) + link;
                combined = combined.ToLowerInvariant();
                // Seen.Add runs last, so only paths longer than one character that are indexed and
                // not excluded ever reach the seen set.
                if (combined.Length > 1 && index.Contains(combined) && !excluded.Contains(combined) && seen.Add(combined))
                {
                    collectedPaths.Add(combined);
                }
            }
        }
        return link;
    }
    public string Escape(string link)
    {
        // Encodes against whatever base is current at call time.
        return encoder.Encode(CurrentBase(), link);
    }
    internal string CurrentBase()
    {
        return currentBase;
    }
    internal void CurrentBase(string value)
    {
        currentBase = value;
    }
}
