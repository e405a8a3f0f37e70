/// <summary>
/// Event-style handler taking a sender object and a NameHolder.
/// </summary>
internal delegate void NameHolderEventHandler(object sender, NameHolder eventArgs);
