/// <summary>
/// Mutable value type holding a resource key, a label, an int offset and a data recovery mode.
/// </summary>
internal struct RecoveryEntry
{
    public ResourceKey Header;
    public string Label;
    public int Offset;
    public Aspose.PSD.DataRecoveryMode RecoveryMode;
}
