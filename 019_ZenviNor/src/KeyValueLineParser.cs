/*
 * Parses one key=value line into the attributes of the element on top of the entries stack.
 * TryRead needs a non-empty entries stack and a non-empty names stack. It pops the next name,
 * requires "%%" in it, splits on '=', and adds or overwrites the attribute. It then installs a new
 * ParseToken formatter. IsReady always reports false.
 */
using System.Runtime.CompilerServices;

internal sealed class KeyValueLineParser : IReadinessChecker
{
    [SpecialName]
    public bool IsReady()
    {
        return false;
    }

    public bool TryRead(ParseState3 state, ref HandlerChain chain)
    {
        if (state.GetEntries() == null)
            return false;
        if (state.GetEntries().Count <= 0)
            return false;
        if (state.GetNames() == null || state.GetNames().Count <= 0)
            return false;
        // The line is popped before the remaining checks, so a rejected line is consumed anyway.
        string item = state.GetNames().Pop();
        if (!item.Contains("%%"))
            return false;
        // A line with no '=' is rejected.
        string[] strArray = item.TrimEnd('\r', '\n').Split('=');
        // Only the first two parts are used, so "%%a=b=c" stores "b".
        if (strArray.Length < 2)
            return false;
        // For example, "%%x=U+1234" is stored under the key "%%xHex" with the value "U+1234".
        if (strArray[1].StartsWith("U+"))
        {
            strArray[0] += "Hex";
            strArray[1] = strArray[1].TrimStart('"');
        }

        ElementNode block = state.GetEntries().Peek();
        if (!block.GetAttributes().ContainsKey(strArray[0].Trim()))
            block.GetAttributes().Add(strArray[0].Trim(), strArray[1].Trim());
        else
            block.GetAttributes()[strArray[0].Trim()]
                = strArray[1].Trim();
        state.SetFormatter(new ParseToken());
        return true;
    }
}
