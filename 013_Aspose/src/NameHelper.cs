/*
 * Small name utilities: two no-op hooks, an identity function, and JoinNames, which puts a dot
 * between two strings, so ("a","b") gives "a.b" and a null first part gives ".b".
 */
using System;

internal sealed class NameHelper
{
    public NameHelper()
    {
    }

    internal static void ProcessNode(NodeItem node)
    {
    }

    internal static void ProcessFlag(Boolean flag)
    {
    }

    internal static System.String Passthrough(System.String name)
    {
        return name;
    }

    internal static System.String JoinNames(System.String first, System.String second)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(first);
        builder.Append('.');
        builder.Append(second);
        return builder.ToString();
    }
}
