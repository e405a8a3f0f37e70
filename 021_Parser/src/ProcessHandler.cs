/// <summary>
/// Event handler signature taking a sender object and a NamedValue argument.
/// </summary>
internal delegate void ProcessHandler(object sender, NamedValue e);
