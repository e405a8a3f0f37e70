using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Layout record that holds a DWF underlay.
/// </summary>
internal sealed class DwfUnderlayHolder : CadLayoutRecord
{
    /// <summary>
    /// Returns the held underlay as a DWF underlay.
    /// </summary>
    public CadDwfUnderlay AsDwfUnderlay()
    {
        // Throws InvalidCastException when the held underlay is not a DWF underlay.
        return (CadDwfUnderlay)this.underlay;
    }
}
