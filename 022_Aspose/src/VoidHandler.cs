/// <summary>
/// Parameterless delegate with no result, the same shape as Notifier and CompletionCallback.
/// </summary>
internal delegate void VoidHandler();
