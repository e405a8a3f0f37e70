/*
 * Mutable holder for a shape's layout and drawing settings. It captures the context's box and a
 * new GraphicsSource at construction. Most members are plain getters and setters; a few setters
 * check their range or replace null. ValidateState checks the settings as they stand when it is
 * called. Depending on the option flags, it reports a warning through the inherited callback and
 * forces each conflicting setting to an allowed value. At the end it can throw ArgumentException
 * for certain border name combinations.
 */
using System;

internal sealed class ShapeProperties : PropertiesBase
{
    public ShapeProperties(ILayoutContext document)
    {
        // The context is readonly and fixed at construction, while the shape created here can be
        // replaced later through SetShape.
        this.context = document.GetBox();
        this.shape = new GraphicsSource(document);
    }

    public void ValidateState()
    {
        // In each block, every check warns first and then corrects, and none of them stops
        // validation, so one call can issue several warnings. The blocks run in order and later
        // ones see the earlier corrections.
        if (this.GetOptions().HasKind())
        {
            if (this.GetBorder() != null)
            {
                this.ReportWarning(StringTable.Get(1247214470));
                this.SetBorder(null);
            }
            if (this.GetKind() == ShapeKind.Through)
            {
                this.ReportWarning(StringTable.Get(1247214382));
                this.SetKind(ShapeKind.Inline);
            }
            if (this.GetAnchor() == AnchorKind.Square || this.GetAnchor() == AnchorKind.Tight)
            {
                this.ReportWarning(StringTable.Get(1247214285));
                this.SetAnchor(AnchorKind.None);
            }
            if (this.GetAlignment() != AlignmentKind.Left)
            {
                this.ReportWarning(StringTable.Get(1247214170));
                this.SetAlignment(AlignmentKind.Left);
            }
            if (this.GetHasFill())
            {
                this.ReportWarning(StringTable.Get(1247214026));
                this.SetHasFill(false);
            }
            if (this.GetJustification() != JustificationKind.None)
            {
                this.ReportWarning(StringTable.Get(1247213883));
                this.SetJustification(JustificationKind.None);
            }
            if (this.GetIsLockedAspect())
            {
                this.ReportWarning(StringTable.Get(1247213763));
                this.SetIsLockedAspect(false);
            }
            // With a kind set, relative positioning and clipping survive only when the options are
            // of the special kind.
            if (this.GetIsRelative() && !this.GetOptions().IsSpecialKind())
            {
                this.ReportWarning(StringTable.Get(1247213666));
                this.SetIsRelative(false);
            }
            if (this.GetIsClipped() && !this.GetOptions().IsSpecialKind())
            {
                this.ReportWarning(StringTable.Get(1247215590));
                this.SetIsClipped(false);
            }
            // Landscape wrapping becomes Default for the special kind and Portrait otherwise.
            if (this.GetWrapping() == WrappingKind.Landscape)
            {
                if (this.GetOptions().IsSpecialKind())
                {
                    this.ReportWarning(StringTable.Get(1247215449));
                    this.SetWrapping(WrappingKind.Default);
                }
                else
                {
                    this.ReportWarning(StringTable.Get(1247215351));
                    this.SetWrapping(WrappingKind.Portrait);
                }
            }
        }
        // The kind block may already have cleared the border, so this flag check runs only for a
        // border that survived it. Here flag 512 is added to the border instead of the border
        // being removed.
        if (this.GetOptions().HasMode())
        {
            if (this.GetBorder() != null && (this.GetBorder().GetFlags() & 512) == 0)
            {
                this.ReportWarning(StringTable.Get(1247215211));
                this.GetBorder().SetFlags(this.GetBorder().GetFlags() | 512);
            }
            if (this.GetAlignment() != AlignmentKind.Left)
            {
                this.ReportWarning(StringTable.Get(1247215094));
                this.SetAlignment(AlignmentKind.Left);
            }
            if (this.GetHasFill())
            {
                this.ReportWarning(StringTable.Get(1247214949));
                this.SetHasFill(false);
            }
            if (!this.GetIsInline())
            {
                this.ReportWarning(StringTable.Get(1247214805));
                this.SetIsInline(true);
            }
        }
        // Footnote scope can undo a correction made above. Example: a kind set, no special kind,
        // footnote scope and Landscape wrapping give Portrait in the kind block and Landscape
        // again here, with two warnings.
        if (this.GetOptions().GetScopeKind() == DeviceKind.Footnote)
        {
            if (this.GetWrapping() == WrappingKind.Portrait)
            {
                this.ReportWarning(StringTable.Get(1247214715));
                this.SetWrapping(WrappingKind.Landscape);
            }
            if (this.GetHasFill())
            {
                this.ReportWarning(StringTable.Get(1247212541));
                this.SetHasFill(false);
            }
        }
        if (this.GetBorder() != null)
        {
            // A border with both start and end names set is rejected. Every correction above has
            // already been applied by then, so the object stays modified when this throws.
            if (!StringHelper.IsNullOrEmpty(this.GetBorder().GetStartName()) && !StringHelper.IsNullOrEmpty(this.GetBorder().GetEndName()))
            {
                throw new ArgumentException(StringTable.Get(1247212437));
            }
            if (this.GetBorder().GetStartName() == this.GetBorder().GetEndName())
            {
                throw new ArgumentException(StringTable.Get(1247212333));
            }
        }
    }

    private void ReportWarning(string d)
    {
        // Every warning uses level Warning and code UseLayout and goes through the callback
        // supplied by the base class.
        this.GetWarningCallback().Warn(LogLevel.Warning, DiagnosticCode.UseLayout, d);
    }

    public ShapeKind GetKind()
    {
        return this.kind;
    }

    public void SetKind(ShapeKind d)
    {
        this.kind = d;
    }

    public AnchorKind GetAnchor()
    {
        return this.anchor;
    }

    public void SetAnchor(AnchorKind d)
    {
        this.anchor = d;
    }

    public int GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(int d)
    {
        // Accepted range is 0 to 100 inclusive, and the field starts at 100.
        if (d < 0 || d > 100)
        {
            throw new ArgumentException(StringTable.Get(1247080929));
        }
        this.opacity = d;
    }

    public PageSettings2 GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(PageSettings2 d)
    {
        // Null is replaced by a fresh PageSettings2, and the field starts non-null, so GetOffset
        // never returns null.
        this.offset = ((d == null) ? new PageSettings2() : d);
    }

    public bool GetIsFloating()
    {
        return this.isFloating;
    }

    public void SetIsFloating(bool d)
    {
        this.isFloating = d;
    }

    public bool GetIsLinked()
    {
        return this.isLinked;
    }

    public void SetIsLinked(bool d)
    {
        this.isLinked = d;
    }

    public BorderSettings GetBorder()
    {
        return this.border;
    }

    public void SetBorder(BorderSettings d)
    {
        this.border = d;
    }

    internal bool HasBorder()
    {
        // Same test as comparing GetBorder() with null; the border field starts null.
        return this.border != null;
    }

    public DocumentOptions GetLayout()
    {
        return this.layout;
    }

    public void SetLayout(DocumentOptions d)
    {
        this.layout = d;
    }

    public AlignmentKind GetAlignment()
    {
        return this.alignment;
    }

    public void SetAlignment(AlignmentKind d)
    {
        this.alignment = d;
    }

    public bool GetHasFill()
    {
        return this.hasFill;
    }

    public void SetHasFill(bool d)
    {
        this.hasFill = d;
    }

    public WrappingKind GetWrapping()
    {
        return this.wrapping;
    }

    public void SetWrapping(WrappingKind d)
    {
        this.wrapping = d;
    }

    public bool GetIsWrapped()
    {
        return this.isWrapped;
    }

    public void SetIsWrapped(bool d)
    {
        this.isWrapped = d;
    }

    public FillSettings GetFill()
    {
        return this.fill;
    }

    public void SetFill(FillSettings d)
    {
        this.fill = d;
    }

    public float GetStrokeWidth()
    {
        return this.strokeWidth;
    }

    public void SetStrokeWidth(float d)
    {
        // Only negative widths are rejected, so zero is allowed.
        if (d < 0f)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(1247212224));
        }
        this.strokeWidth = d;
    }

    public GraphicsSource GetShape()
    {
        return this.shape;
    }

    public void SetShape(GraphicsSource d)
    {
        this.shape = d;
    }

    public MarginSettings GetMargins()
    {
        return this.margins;
    }

    public void SetMargins(MarginSettings d)
    {
        // Null is replaced by a fresh MarginSettings, so GetMargins, like GetOffset, never returns
        // null.
        this.margins = ((d == null) ? new MarginSettings() : d);
    }

    public bool GetIsRelative()
    {
        return this.isRelative;
    }

    public void SetIsRelative(bool d)
    {
        this.isRelative = d;
    }

    public EffectSettings GetEffect()
    {
        return this.effect;
    }

    public void SetEffect(EffectSettings d)
    {
        this.effect = d;
    }

    public ModeKind GetMode()
    {
        return this.mode;
    }

    public void SetMode(ModeKind d)
    {
        this.mode = d;
    }

    public bool GetIsOverlapping()
    {
        return this.isOverlapping;
    }

    public void SetIsOverlapping(bool d)
    {
        this.isOverlapping = d;
    }

    public JustificationKind GetJustification()
    {
        return this.justification;
    }

    public void SetJustification(JustificationKind d)
    {
        this.justification = d;
    }

    public bool GetIsShadowed()
    {
        return this.isShadowed;
    }

    public void SetIsShadowed(bool d)
    {
        this.isShadowed = d;
    }

    public bool GetIsInline()
    {
        return this.isInline;
    }

    public void SetIsInline(bool d)
    {
        this.isInline = d;
    }

    public IFontMetricsSource GetContext()
    {
        return this.context;
    }

    public bool GetIsDirty()
    {
        return this.isDirty;
    }

    public void SetIsDirty(bool d)
    {
        this.isDirty = d;
    }

    public bool GetIsLockedAspect()
    {
        return this.isLockedAspect;
    }

    public void SetIsLockedAspect(bool d)
    {
        this.isLockedAspect = d;
    }

    public ListLevelInfo GetOptions()
    {
        return this.options;
    }

    public void SetOptions(ListLevelInfo d)
    {
        this.options = d;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool d)
    {
        this.isEnabled = d;
    }

    public bool GetIsRestricted()
    {
        return this.isRestricted;
    }

    public void SetIsRestricted(bool d)
    {
        this.isRestricted = d;
    }

    public bool GetIsSelectable()
    {
        return this.isSelectable;
    }

    public void SetIsSelectable(bool d)
    {
        this.isSelectable = d;
    }

    public TransformSettings GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(TransformSettings d)
    {
        this.transform = d;
    }

    public bool GetIsClipped()
    {
        return this.isClipped;
    }

    public void SetIsClipped(bool d)
    {
        this.isClipped = d;
    }

    /// <summary>
    /// Reference fields with no initializer start null and their setters accept null; bool fields
    /// without one start false.
    /// </summary>
    private DocumentOptions layout;

    private bool isRestricted;

    private TransformSettings transform;

    private bool isClipped;

    private BorderSettings border;

    private AnchorKind anchor;

    private bool isFloating;

    private bool isLinked;

    private AlignmentKind alignment;

    private bool hasFill;

    private WrappingKind wrapping;

    private bool isWrapped;

    private FillSettings fill;

    private float strokeWidth;

    private GraphicsSource shape;

    private bool isRelative;

    private bool isOverlapping;

    private EffectSettings effect;

    private JustificationKind justification;

    private bool isShadowed;

    private readonly IFontMetricsSource context;

    private bool isInline;

    private bool isDirty;

    private bool isLockedAspect;

    /// <summary>
    /// ValidateState calls GetOptions at its very start, so options must be non-null when it runs,
    /// although SetOptions accepts any value.
    /// </summary>
    private ListLevelInfo options = new ListLevelInfo();

    /// <summary>
    /// Defaults that differ from the type defaults: kind Inline, opacity 100, mode Standard, and
    /// enabled and selectable both true.
    /// </summary>
    private ShapeKind kind = ShapeKind.Inline;

    private int opacity = 100;

    private MarginSettings margins = new MarginSettings();

    private PageSettings2 offset = new PageSettings2();

    private ModeKind mode = ModeKind.Standard;

    private bool isEnabled = true;

    private bool isSelectable = true;
}
