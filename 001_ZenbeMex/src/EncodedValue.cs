/// <summary>
/// A DocumentHandleBase whose data handle is a ValueList2, built from an integer value wrapped in
/// an item list, from a BigNumber2 through IntegerValue, or through the ValueList2 factory methods.
/// </summary>
internal sealed class EncodedValue : DocumentHandleBase {
    private readonly ValueList2 value;
    private EncodedValue(ValueList2 value) {
        this.value = value;
    }
    public EncodedValue(IntegerValue value) : this((ValueList2)ItemList2.CreateFromItem(new ItemList2(value))) {
    }
    public EncodedValue(BigNumber2 value) : this(new IntegerValue(value)) {
    }
    /// <summary>
    /// Null gives null, and an existing EncodedValue is returned as it is, so no second wrapper is
    /// made.
    /// </summary>
    public static EncodedValue FromObject(object source) {
        if (source == null) {
            return null;
        }
        EncodedValue existing = source as EncodedValue;
        if (existing != null) {
            return existing;
        }
        return new EncodedValue(ValueList2.FromObject(source));
    }
    public static EncodedValue FromSource(ValueSource2 source, bool isExplicit) {
        return new EncodedValue(ValueList2.FromSource(source, isExplicit));
    }
    public static EncodedValue FromSourceAlternate(ValueSource2 source, bool isExplicit) {
        return new EncodedValue(ValueList2.FromSourceAlternate(source, isExplicit));
    }
    public override Asn1Object GetDataHandle() {
        return value;
    }
}
