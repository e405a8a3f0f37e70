/// <summary>
/// Resolves the style values of a page box, optionally for a pseudo class.
/// </summary>
internal sealed partial class PageLayout2 : ComponentRegistry
{
    /// <summary>
    /// Kept so that the first, left and right accessors can build new instances over the same
    /// resource table.
    /// </summary>
    private readonly IResourceTable resources;
    private readonly StyleResolver resolver;
    /// <summary>
    /// The pseudo-class name that Resolve(CssProperty) passes to the resolver; the first, left and
    /// right accessors set it to the name of the matching PseudoClassKind.
    /// </summary>
    private readonly string pseudoClass;

    private PageLayout2(IResourceTable a, string b)
    {
        this.resources = a;
        this.pseudoClass = b;
        // The cast throws InvalidCastException if GetResources returns something other than a
        // StyleResolver.
        this.resolver = (StyleResolver)a.GetResources();
    }

    internal static PageLayout2 Create(IResourceTable a)
    {
        return new PageLayout2(a);
    }

    internal static PageLayout2 Create(IResourceTable a, string b)
    {
        return new PageLayout2(a, b);
    }

    /// <summary>
    /// Maps the property to the resolver's index, then reads the root computed value for this
    /// instance's pseudo class.
    /// </summary>
    internal override CodedValue Resolve(CssProperty a)
    {
        int index = this.resolver.GetPropertyIndex(a);
        return this.resolver.GetRootComputedValue(this.pseudoClass, index);
    }

    /// <summary>
    /// Uses b as the pseudo class and ignores the stored one.
    /// </summary>
    internal override CodedValue Resolve(CssProperty a, string b)
    {
        int index = this.resolver.GetPropertyIndex(a);
        return this.resolver.GetRootComputedValue(b, index);
    }

    public KeyPair GetFitPosition()
    {
        return KeyPair.Create(this.Resolve(CssProperty.FitPosition));
    }

    public CssLength GetBleed()
    {
        return this.GetDescriptor(CssProperty.Bleed);
    }

    public MarginProperties GetSelf()
    {
        return MarginProperties.Create(this);
    }

    public MarginProperties GetFirstPosition()
    {
        // Each call builds a new PageLayout2 over the same resources, named for the First pseudo
        // class, so its margin properties resolve for that pseudo class; the left and right
        // accessors work the same way.
        return MarginProperties.Create(new PageLayout2(this.resources, TypeHandlerRegistry.GetName<PseudoClassKind>(PseudoClassKind.First)));
    }

    public MarginProperties GetLeftPosition()
    {
        return MarginProperties.Create(new PageLayout2(this.resources, TypeHandlerRegistry.GetName<PseudoClassKind>(PseudoClassKind.Left)));
    }

    public MarginProperties GetRightPosition()
    {
        return MarginProperties.Create(new PageLayout2(this.resources, TypeHandlerRegistry.GetName<PseudoClassKind>(PseudoClassKind.Right)));
    }

    public EntityHandles GetSize()
    {
        return EntityHandles.Create(this.Resolve(CssProperty.Size));
    }

    /// <summary>
    /// The frame, padding and box helpers wrap this instance, so they resolve with its pseudo
    /// class.
    /// </summary>
    public BackgroundSettings GetFrame()
    {
        return BackgroundSettings.Create(this);
    }

    public TextPropertyBuilder GetPadding()
    {
        return TextPropertyBuilder.Create(this);
    }

    public FontPropertyProvider GetBox()
    {
        return FontPropertyProvider.Create(this);
    }
}
