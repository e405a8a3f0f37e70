/*
 * Exposes a ViewSettings bundle through the BindableShape surface, holding no state besides that
 * bundle. Most members forward straight to a bundle member under a different name: opacity maps to
 * rotation, layer to copies, selected to visible, rotation to OriginX, scale to OriginY, stops to
 * line styles and segments to text styles. Two setters check a range before forwarding and throw
 * FormatException otherwise. GetFillKind ignores the bundle entirely.
 */
using ZenviNor;

[StringValue]
internal sealed class PropertyForwarder : BindableShape
{
    private readonly ViewSettings _bundle;

    public PropertyForwarder(ViewSettings bundle)
    {
        _bundle = bundle;
    }

    public override Color GetColor() => _bundle.GetColor();

    public override void SetColor(Color value) => _bundle.SetColor(value);

    public override bool IsVisible() => _bundle.IsPlotted();

    public override void SetVisible(bool value) => _bundle.SetPlotted(value);

    public override bool IsLocked() => _bundle.IsFrozen();

    public override void SetLocked(bool value) => _bundle.SetFrozen(value);

    public override bool IsSelected() => _bundle.IsVisible();

    public override void SetSelected(bool value) => _bundle.SetVisible(value);

    public override double GetOpacity() => _bundle.GetRotation();

    public override void SetOpacity(double value)
    {
        // The bounds are inclusive, so -180 and 180 pass. A value such as 200 throws before the
        // bundle is touched.
        if (value < -180d || value > 180d)
        {
            throw new FormatException(ResourceStrings2.GetString(-923671469));
        }

        _bundle.SetRotation(value);
    }

    public override int GetLayer() => _bundle.GetCopies();

    public override void SetLayer(int value)
    {
        // Only 1 through 1000 inclusive reach the bundle, so 0 or 1001 throws and the stored
        // copies stay unchanged.
        if (value < 1 || value > 1000)
        {
            throw new FormatException(ResourceStrings2.GetString(-923671551));
        }

        _bundle.SetCopies(value);
    }

    public override GradientKind GetDash() => _bundle.GetLayer();

    public override void SetDash(GradientKind value) => _bundle.SetLayer(value);

    public override string GetTitle() => _bundle.GetTitle();

    public override void SetTitle(string value) => _bundle.SetTitle(value);

    public override void ApplySegment(ContainerSegment segment)
    {
    }

    public override double GetRotation() => _bundle.GetOriginX();

    public override void SetRotation(double value) => _bundle.SetOriginX(value);

    public override double GetScale() => _bundle.GetOriginY();

    public override void SetScale(double value) => _bundle.SetOriginY(value);

    /// <summary>
    /// This is a constant, not an override, so the result never depends on the bundle.
    /// </summary>
    public PaintType GetFillKind() => PaintType.Gradient;

    public override IPenSettings[] GetStops() => _bundle.GetLineStyles();

    public override void SetStops(IPenSettings[] value) => _bundle.SetLineStyles(value);

    public override IScaleSettings[] GetSegments() => _bundle.GetTextStyles();

    public override void SetSegments(IScaleSettings[] value) => _bundle.SetTextStyles(value);
}
