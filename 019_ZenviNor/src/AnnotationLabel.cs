/// <summary>
/// Holds a corner kind, an optional angle measure and a list of components, all fixed at
/// construction, and turns them into text in ToString. The text starts with a resource prefix. A
/// value chosen by the kind follows: an angle converted to degrees, a fixed resource string for
/// each of the four corners, or nothing for any other kind. Each component then adds its color as a
/// formatted ARGB value and, when its owner is a percentage, that percentage as a fraction. A
/// closing parenthesis ends the text.
/// </summary>
internal sealed class AnnotationLabel : OwnedElementBase {
    private readonly WrappedHandle measure;
    private readonly System.Collections.Generic.IList<ElementWrapper> components;
    private readonly Corner kind;
    public AnnotationLabel(Corner kind, WrappedHandle measure, System.Collections.Generic.IList<ElementWrapper> components) : base(ElementKind2.Gradient) {
        this.kind = kind;
        this.measure = measure;
        this.components = components;
    }
    public Corner GetKind() {
        return kind;
    }
    public WrappedHandle GetMeasure() {
        return measure;
    }
    public System.Collections.Generic.IList<ElementWrapper> GetComponents() {
        return components;
    }
    public override string ToString() {
        string value;
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-923578742));
        value = string.Empty;
        switch (GetKind()) {
        default:
            break;
        case Corner.Angle:
            if (GetMeasure() != null) {
                float degrees = 0f;
                // The weight is converted to degrees by unit. For example, 100 grad times 0.9
                // gives 90, and π rad gives 180. Degrees pass through unchanged, and any other
                // unit leaves the value at 0, which still prints as "0".
                switch (GetMeasure().GetHandle().Owner()) {
                default:
                    break;
                case CssUnit.Grad:
                    degrees = (float)(GetMeasure().GetHandle().Weight() * 0.9);
                    break;
                case CssUnit.Rad:
                    degrees = (float)(GetMeasure().GetHandle().Weight() * 180d / 3.141592653589793);
                    break;
                case CssUnit.Deg:
                    degrees = GetMeasure().GetHandle().Weight();
                    break;
                }
                value = degrees.ToString(StyleResolver.NumberFormat);
            }
            break;
        case Corner.BottomLeft:
            value = ResourceStrings2.GetString(-923578781);
            break;
        case Corner.BottomRight:
            value = ResourceStrings2.GetString(-923461887);
            break;
        case Corner.TopLeft:
            value = ResourceStrings2.GetString(-923578774);
            break;
        case Corner.TopRight:
            value = ResourceStrings2.GetString(-923456880);
            break;
        }
        builder.Append(value);
        foreach (ElementWrapper component in components) {
            builder.AppendFormat(ResourceStrings2.GetString(-923578767), component.GetView().ToArgb().ToString(ResourceStrings2.GetString(-923321533)));
            // A percent weight is divided by 100, so 50 becomes 0.5. A component with no owner, or
            // with an owner in another unit, adds only its color.
            if (component.GetOwner() != null && component.GetOwner().Owner() == CssUnit.Percent) {
                builder.AppendFormat(WeightedOwner.Culture, ResourceStrings2.GetString(-923309554), (component.GetOwner().Weight() / 100f).ToString(StyleResolver.NumberFormat));
            }
        }
        builder.Append(')');
        return builder.ToString();
    }
}
