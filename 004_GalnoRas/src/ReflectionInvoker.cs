/// <summary>
/// Passes the string as the only argument of a call through ResourceLoader5 and casts the result to
/// int.
/// </summary>
internal static class ReflectionInvoker
{
    internal static int InvokeWithArgument(string argument)
    {
        object[] arguments = new object[1];
        arguments[0] = argument;
        return (int)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "-D$j$R@'IK", arguments);
    }
}
