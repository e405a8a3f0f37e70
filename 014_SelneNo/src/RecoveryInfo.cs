/// <summary>
/// Mutable struct that bundles a DecodeStatus, a message, an int position and the DataRecoveryMode
/// in use.
/// </summary>
internal struct RecoveryInfo
{
    public DecodeStatus Owner;
    public string Message;
    public int Position;
    public SelneNo.DataRecoveryMode RecoveryMode;
}
