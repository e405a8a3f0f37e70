/// <summary>
/// Delegate with no parameters and no return value.
/// </summary>
delegate void Notifier();
