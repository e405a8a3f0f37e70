/// <summary>
/// Parameterless void delegate, invoked only for its side effects.
/// </summary>
internal delegate void Notifier();
