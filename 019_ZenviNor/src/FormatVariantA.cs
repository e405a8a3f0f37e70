/// <summary>
/// Registered entity with default width 106.0 and a resource-string label.
/// </summary>
internal sealed class FormatVariantA : RegisteredEntity
{
    internal override double GetDefaultWidth() => 106.0;

    internal override string GetLabel() => ResourceStrings2.GetString(-923453098);
}
