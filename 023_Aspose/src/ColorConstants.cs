/// <summary>
/// Empty sealed class; its only member is a public parameterless constructor.
/// </summary>
internal sealed class ColorConstants
{
    public ColorConstants()
    {
    }
}
