/// <summary>
/// Registered entity with default width 104.0 and its own resource-string label.
/// </summary>
internal sealed class FormatVariantB : RegisteredEntity
{
    internal override double GetDefaultWidth() => 104.0;

    internal override string GetLabel() => ResourceStrings2.GetString(-923452236);
}
