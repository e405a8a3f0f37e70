/// <summary>
/// Supplies a fixed scale value of 113 and a fixed hex color string as its label.
/// </summary>
internal sealed class NamedScaleProvider : RegisteredEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetScale()
    {
        return 113d;
    }

    internal override string GetLabel()
    {
        var result = "#4c4c4c";
        return result;
    }
}
