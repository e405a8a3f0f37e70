/*
 * Holds a named message pattern with its arguments and renders the name, pattern and arguments
 * together as one descriptive string.
 */
using System;

internal sealed class MessageWithArguments : NamedBase
{
    readonly string pattern;
    readonly object[] arguments;

    public MessageWithArguments(string a, string b, params object[] c)
        : base(a)
    {
        if (string.IsNullOrEmpty(b))
        {
            throw new ArgumentException("Pattern is null or empty.");
        }

        // An empty argument array is accepted; only a null array is rejected.
        if (c == null)
        {
            throw new ArgumentNullException("args");
        }

        pattern = b;
        arguments = c;
    }

    public override string ToString()
    {
        string arg0 = "{0}, Pattern=\"{1}\" Args={2}";
        string arg1 = GetName();
        string arg2 = pattern;
        string arg3 = FormatArray(arguments);
        // The pattern is shown as written and the arguments are listed after it, not substituted
        // into it.
        arg3 = string.Format(arg0, arg1, arg2, arg3);

        return arg3;
    }
}
