/*
 * Immutable value holding a spacing amount, its LineSpacingRule, an offset and an extent. The
 * constructor sets them once, and getters read them back; the constructor takes them in a
 * different order than the fields are declared.
 */
using ZenbeMex;

internal readonly struct LineSpacing3 {
    private readonly float spacing;
    private readonly float extent;

    private readonly LineSpacingRule rule;
    private readonly float offset;

    public LineSpacing3(float spacing, LineSpacingRule rule, float offset, float extent) {
        this.spacing = spacing;
        this.rule = rule;
        this.offset = offset;
        this.extent = extent;
    }

    internal float GetSpacing() {
        return spacing;
    }

    internal float GetExtent() {
        return extent;
    }

    internal LineSpacingRule GetRule() {
        return rule;
    }

    internal float GetOffset() {
        return offset;
    }
}
