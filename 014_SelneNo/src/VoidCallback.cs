/// <summary>
/// Parameterless delegate that returns nothing, for plain notifications or actions.
/// </summary>
internal delegate void VoidCallback();
