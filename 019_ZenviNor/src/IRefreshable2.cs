/// <summary>
/// One parameterless Refresh call whose effect is left entirely to implementers.
/// </summary>
internal interface IRefreshable2{void Refresh();}
