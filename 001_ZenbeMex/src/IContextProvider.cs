/// <summary>
/// Creates a ContextValue, the type that IValueResolver takes.
/// </summary>
internal interface IContextProvider
{
    ContextValue CreateContext();
}
