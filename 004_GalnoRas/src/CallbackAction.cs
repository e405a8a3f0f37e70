/// <summary>
/// Parameterless delegate with no return value; CallbackBase.Attach takes instances of it.
/// </summary>
internal delegate void CallbackAction();
