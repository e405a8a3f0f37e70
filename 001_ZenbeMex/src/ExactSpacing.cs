/// <summary>
/// Holds a BorderFormat and derives a ScalingTransform from its spacing in GetStyle. GetParent
/// returns a memberwise copy whose border, when not null, is replaced by the result of
/// border.Clone().
/// </summary>
internal sealed class ExactSpacing : ContextBase3 {
    internal ExactSpacing() : this(new BorderFormat()) { }

    private BorderFormat border = new BorderFormat();

    internal ExactSpacing(BorderFormat border) {
        this.border = border;
    }

    internal override ContextBase3 GetParent() {
        ExactSpacing copy = (ExactSpacing)MemberwiseClone();
        if (border != null) {
            copy.border = border.Clone();
        }
        return copy;
    }

    internal override IMatrixTransform GetStyle() {
        return new ScalingTransform(border.GetSpacing());
    }

    internal BorderFormat GetState() {
        return border;
    }
}
