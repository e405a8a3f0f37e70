/*
 * Forwards each member to an interpreter. Each method packs its arguments, including the instance
 * where needed, into an object array and passes it, with the code stream from RuntimeBridge and a
 * fixed key string, to the interpreter, then casts the returned object to the declared type.
 * Nothing is computed here, so behaviour depends entirely on what the interpreter runs for each
 * key.
 */
using System.Collections.Generic;

internal sealed class ServiceProxy : ReplaceRuleBase
{
    private readonly List<SearchRegex> patterns;

    internal static ServiceProxy CreateProxy(List<string> array, string strFind, string strReplace)
    {
        object[] arguments = [array, strFind, strReplace];
        // The instance comes back from the interpreter; a non-null result of another type makes
        // this cast throw.
        return (ServiceProxy)RuntimeBridge.GetInterpreter().Invoke(RuntimeBridge.GetCodeStream(), "6\\L/HK7\\ZV", arguments);
    }

    internal override bool IsValidState()
    {
        object[] arguments = [this];
        // Unboxing to bool throws if the interpreter returns null or a non-bool value; the same
        // holds for the other bool members.
        return (bool)RuntimeBridge.GetInterpreter().Invoke(RuntimeBridge.GetCodeStream(), "ie3#=K7\\ZX", arguments);
    }
    
    internal override bool CanAccept(SectionOptionsId option)
    {
        object[] arguments = [this, option];
        return (bool)RuntimeBridge.GetInterpreter().Invoke(RuntimeBridge.GetCodeStream(), "EJ0%!K7\\Zj", arguments);
    }

    internal override bool IsFinished()
    {
        object[] arguments = [this];
        return (bool)RuntimeBridge.GetInterpreter().Invoke(RuntimeBridge.GetCodeStream(), "+G>H%K7\\ZX", arguments);
    }

    private static SearchRegex CreatePattern(string strIn)
    {
        object[] arguments = [strIn];
        return (SearchRegex)RuntimeBridge.GetInterpreter().Invoke(RuntimeBridge.GetCodeStream(), "@YBGgK7\\Zk", arguments);
    }

    private static bool MatchesOption(SectionOptionsId option, SearchRegex regexOptions)
    {
        object[] arguments = [option, regexOptions];
        return (bool)RuntimeBridge.GetInterpreter().Invoke(RuntimeBridge.GetCodeStream(), "%>9FgK7\\Zq", arguments);
    }

    private static void ApplyReplacement(ref string strFind, ref string sbSearch, string strReplace, string trackRevisionAuthor)
    {
        object[] arguments = [strFind, sbSearch, strReplace, trackRevisionAuthor];
        // The two ref arguments are read back from array slots 0 and 1 in the finally block, so
        // the caller sees what the interpreter wrote there even when the call throws; strReplace
        // and the last argument are passed in only.
        try
        {
            RuntimeBridge.GetInterpreter().InvokeVoid(RuntimeBridge.GetCodeStream(), "g4Y05K7\\ZS", arguments);
        }
        finally
        {
            strFind = (string)arguments[0];
            sbSearch = (string)arguments[1];
        }
    }

    private void Reset()
    {
        object[] arguments = [this];
        RuntimeBridge.GetInterpreter().InvokeVoid(RuntimeBridge.GetCodeStream(), "4+r<@K7\\ZT", arguments);
    }
}
