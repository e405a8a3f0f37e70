using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Layout record that holds a PDF underlay.
/// </summary>
internal sealed class UnderlayWrapper : CadLayoutRecord
{
    /// <summary>
    /// Gets the pdf underlay.
    /// </summary>
    /// <returns>The underlay.</returns>
    public CadPdfUnderlay Underlay()
    {
        // The cast throws if the layout entity is not a PDF underlay.
        return (CadPdfUnderlay)this.Entity;
    }
}
