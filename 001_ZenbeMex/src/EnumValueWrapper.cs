/// <summary>
/// Holds an enum value as a Datum built with code 19, substituting a zero-valued enum for null.
/// </summary>
internal sealed class EnumValueWrapper : Datum {
    private System.Enum value;

    public EnumValueWrapper() : base(19) {
    }

    public EnumValueWrapper(System.Enum value) : this() {
        this.value = value ?? EnumValueWrapper.EnumDefault.Value;
    }

    private enum EnumDefault {
        Value = 0,
    }
}
