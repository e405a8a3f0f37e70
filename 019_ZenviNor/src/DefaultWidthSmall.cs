/// <summary>
/// Item kind whose default width is fixed at 278.0.
/// </summary>
internal sealed class DefaultWidthSmall : ItemKindBase
{
    internal override double GetDefaultWidth() => 278.0;
}
