/// <summary>
/// Entity that reports a resource-string label and a constant value of 14.
/// </summary>
sealed class NumericDescriptor : RegisteredEntity
{
    internal override string GetLabel() { return ResourceStrings2.GetString(-923452760); }
    internal override double GetValue() { return 14; }
}
