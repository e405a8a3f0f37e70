/// <summary>
/// Adds nothing to ImageOptionsBase beyond a public parameterless constructor.
/// </summary>
internal sealed class PsdImageOptions : Aspose.PSD.ImageOptionsBase
{
    public PsdImageOptions()
    {
    }
}
