internal sealed class ResettableHandler : LayerControl
{
    /// <summary>
    /// Writes the objet data.
    /// </summary>
    protected override void OnBeforeLoad() {
        // Writes a zero 64-bit value as the object data.
        WriteInt64(0);
    }
}
