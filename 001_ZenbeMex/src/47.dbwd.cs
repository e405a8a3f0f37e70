/*
 * Resolves a ContextValue, the type IContextProvider creates, to an object.
 */
using ZenbeMex.Properties;

internal interface IValueResolver
{
    object Resolve(ContextValue p0);
}
