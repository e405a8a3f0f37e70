/// <summary>
/// Base for plot filter kinds that carry two double parameters and build a shape from a plot
/// object. A static registry holds one prototype of each of eight subclasses. Both Resolve
/// overloads ask the prototypes in list order to TryResolve, return the first result, and return
/// null when none accepts. CreateDefault returns a fresh PlotObjectKindConverter.
/// </summary>
internal abstract class FilterKind2 {
    private double primary;
    private double secondary;

    internal abstract int GetCode();

    internal abstract Brush3 CreateShape(ArgbColor3 color, PenSettings pen, ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject);

    /// <summary>
    /// The two parameters are set only here, through the private setters. Subclasses read them
    /// through GetPrimary and GetSecondary.
    /// </summary>
    protected FilterKind2(double primaryValue, double secondaryValue) {
        SetPrimary(primaryValue);
        SetSecondary(secondaryValue);
    }

    /// <summary>
    /// List order decides precedence: when two kinds accept the same input, the earlier entry wins.
    /// </summary>
    private static System.Collections.Generic.List<FilterKind2> kinds = new System.Collections.Generic.List<FilterKind2> {
        new PlotPoint(),
        new PointNode2(),
        new DashPatternPen(),
        new PltIntegerValue(),
        new ScaleValue(),
        new PlotObjectKindConverter(),
        new PltFillItem(),
        new Complex2()
    };

    protected double GetPrimary() {
        FilterKind2 self = this;
        return self.primary;
    }

    private void SetPrimary(double value) {
        primary = value;
    }

    protected double GetSecondary() {
        FilterKind2 self = this;
        return self.secondary;
    }

    private void SetSecondary(double value) {
        secondary = value;
    }

    protected abstract bool TryResolve(int code, double[] parameters, out FilterKind2 result);

    internal static FilterKind2 Resolve(int code, double[] parameters) {
        foreach (FilterKind2 kind in kinds) {
            FilterKind2 result;
            if (kind.TryResolve(code, parameters, out result)) {
                FilterKind2 found = result;
                return found;
            }
        }
        return null;
    }

    protected abstract bool TryResolve(FilterKind2 source, out FilterKind2 result);

    internal static FilterKind2 Resolve(FilterKind2 source) {
        foreach (FilterKind2 kind in kinds) {
            FilterKind2 result;
            if (kind.TryResolve(source, out result)) {
                FilterKind2 found = result;
                return found;
            }
        }
        return null;
    }

    internal static FilterKind2 CreateDefault() {
        return new PlotObjectKindConverter();
    }
}
