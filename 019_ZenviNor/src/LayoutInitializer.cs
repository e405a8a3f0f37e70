internal sealed class LayoutInitializer : CadLayerTableObject
{
    protected override void OnBeforeWrite() {
        ReadCount();
    }

    /// <summary>
    /// Writes the objet data.
    /// </summary>
    protected override void OnBeginRead() {
        // Writes a zero 64-bit value in place of real object data.
        reader.WriteInt64(0);
    }
}
