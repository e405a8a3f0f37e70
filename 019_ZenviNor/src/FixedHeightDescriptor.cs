/// <summary>
/// Registered entity kind with kind value 44 and a label from the resource table.
/// </summary>
internal sealed class FixedHeightDescriptor : RegisteredEntity {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetKindValue() {
        return 44d;
    }
    internal override string GetLabel() {
        return ResourceStrings2.GetString(-923452980);
    }
}
