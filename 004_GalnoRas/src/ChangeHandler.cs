/// <summary>
/// Callback that receives a sender and property event arguments typed by options derived from
/// OptionsBase.
/// </summary>
internal delegate void ChangeHandler<TOptions>(object sender, PropertiesEventArgs<TOptions> args) where TOptions : OptionsBase;
