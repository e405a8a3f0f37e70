/// <summary>
/// Returns a RecoveryEntry, which is a struct, so callers get a copy.
/// </summary>
internal interface IRecoverySource {
    RecoveryEntry GetRecovery();
}
