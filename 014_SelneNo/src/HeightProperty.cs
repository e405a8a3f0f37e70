/// <summary>
/// Describes the Height property to TypeNameReader. It is not inherited, its initial value is Auto,
/// and Auto is the only keyword in its table.
/// </summary>
internal sealed class HeightProperty : TypeNameReader {
    private static Registry<ValueBase> knownTypes;
    static HeightProperty() {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string PropertyName() {
        return StringDecoder.DecodeString(312702268);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty PropertyId() {
        return CssProperty.Height;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited() {
        return false;
    }
    public override ValueBase InitialValue() {
        return ValueCatalog.StandardProperties.Auto;
    }
    public override Registry<ValueBase> GetKnownTypes() {
        return knownTypes;
    }
    /// <summary>
    /// The base reader parses first. Only UnitValue or LengthValue results are then checked. A
    /// float below zero, read in the unit that GetCode2 returns, throws a type error carrying the
    /// value's display text. So -5 fails while 0 passes.
    /// </summary>
    public override ValueBase ReadValue(Context2 context, ParseContext parseContext) {
        ValueBase value = base.ReadValue(context, parseContext);
        UnsupportedDataReader number = value as UnsupportedDataReader;
        if (number != null && (number is UnitValue || number is LengthValue)) {
            if (number.GetFloatValue(number.GetCode2()) < 0f) {
                throw ErrorFactory.CreateTypeError(number.ToDisplayString());
            }
        }
        return value;
    }
}
