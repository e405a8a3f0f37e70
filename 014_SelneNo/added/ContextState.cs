/// <summary>
/// The state a record writer or player reports or is switched to.
/// </summary>
internal enum ContextState
{
    DataWritten,
    Emf,
    GM_ADVANCED,
    GdiPlus,
    None,
    NotImplementedNotification,
    NotSupported,
    Skipped,
    Success,
    Unicode,
    Unsupported
}
