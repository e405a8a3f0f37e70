/*
 * Holds a line spacing value and its rule as an attribute compared by value. Default hands out a
 * copy of a shared instance, and both setters notify before changing a field.
 */
using System.Diagnostics;
using ZenbeMex;

internal sealed class LineSpacingAttr : InternableComplexAttr, IChainLink {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int spacing;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LineSpacingRule rule;

    internal LineSpacingAttr(int spacing, LineSpacingRule rule) {
        this.spacing = spacing;
        this.rule = rule;
    }

    /// <summary>
    /// Cloning keeps callers from ever mutating the instance that ParagraphFormat2.cgiv returns.
    /// </summary>
    public static LineSpacingAttr Default() => ((LineSpacingAttr)ParagraphFormat2.cgiv(1650)).CloneInstance();

    public LineSpacingAttr CloneInstance() => (LineSpacingAttr)this.MemberwiseClone();

    public bool HasNext() => false;

    /// <summary>
    /// HasNext is always false, and Next returns a shallow copy rather than a different link.
    /// </summary>
    public IChainLink Next() => (IChainLink)this.MemberwiseClone();

    public bool ValueEquals(LineSpacingAttr other) => this.spacing == other.spacing && this.rule == other.rule;

    public override bool Equals(object value) {
        // Only an object of exactly the same runtime type can be equal.
        if (value == null || this.GetType() != value.GetType())
            return false;
        LineSpacingAttr other = (LineSpacingAttr)value;
        return this.ValueEquals(other);
    }

    /// <summary>
    /// Example: spacing 240 with a rule whose integer value is 1 gives 95280 ^ 1 = 95281.
    /// </summary>
    public override int GetHashCode() => this.spacing * 397 ^ (int)this.rule;

    internal int GetSpacingValue() => this.spacing;

    internal void SetSpacingValue(int value) {
        // Both setters call NotifyChanging before assigning; any new setter should keep that
        // order.
        this.NotifyChanging();
        this.spacing = value;
    }

    internal LineSpacingRule GetSpacingRule() => this.rule;

    internal void SetSpacingRule(LineSpacingRule value) {
        this.NotifyChanging();
        this.rule = value;
    }
}
