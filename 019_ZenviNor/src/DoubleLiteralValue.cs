/// <summary>
/// A RegisteredEntity that reports the fixed number 69 and a label taken from the resource string
/// table.
/// </summary>
internal sealed class DoubleLiteralValue : RegisteredEntity {
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override double GetNumber() => 69;
    internal override string GetLabel() => ResourceStrings2.GetString(-923451676);
}
