/// <summary>
/// Unpacks a list-valued style into up to three lengths and a color, or a single enabled flag.
/// Items are taken in order: the first goes to thirdValue, the second to secondValue, the third to
/// firstValue or color depending on its type, and the fourth to color. Items past the fourth are
/// ignored.
/// </summary>
internal sealed class ResolvedStyle : StyleValueBase {
    private readonly CssMeasure firstValue;
    private readonly System.Nullable<System.Drawing.Color> color;
    private readonly CssMeasure thirdValue;
    private readonly bool enabled;
    private readonly CssMeasure secondValue;
    private ResolvedStyle(ValueCodeBase value) : base(value) {
        // The value must be a ValueList, or the cast fails.
        System.Collections.Generic.IEnumerator<ValueCodeBase> items = ((ValueList)GetValue()).GetEnumerator();
        int index = 0;
        for (; items.MoveNext(); index++) {
            // Finding the marker value at any index sets enabled and stops reading, so earlier
            // fields keep their values and later items are ignored.
            if (object.ReferenceEquals(items.Current, CssValues.CssValueSet.auae)) {
                enabled = true;
                return;
            }
            switch (index) {
            case 0:
                thirdValue = CssLength.Create(items.Current);
                break;
            case 1:
                secondValue = CssLength.Create(items.Current);
                break;
            case 2:
                // A numeric or indexed third item is a length; anything else is cast to
                // TypedRecord and read as a color, which a fourth item then overwrites.
                if (items.Current is NumericValue || items.Current is IndexedValue2) {
                    firstValue = CssLength.Create(items.Current);
                } else {
                    color = ((TypedRecord)items.Current).GetSubRecord().ctvt();
                }
                break;
            case 3:
                color = ((TypedRecord)items.Current).GetSubRecord().ctvt();
                break;
            }
        }
    }
    internal static ResolvedStyle Create(ValueCodeBase value) {
        return new ResolvedStyle(value);
    }
    public bool IsEnabled() {
        return enabled;
    }
    public System.Nullable<System.Drawing.Color> GetColor() {
        return color;
    }
    public CssMeasure GetFirstValue() {
        return firstValue;
    }
    public CssMeasure GetSecondValue() {
        return secondValue;
    }
    public CssMeasure GetThirdValue() {
        return thirdValue;
    }
}
