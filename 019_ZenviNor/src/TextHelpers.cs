/*
 * AppendSuffix appends text from start to the end of the string, and a start equal to the length
 * appends nothing. FirstOrDefaultItem throws on a null array and returns default(T) for an empty
 * one.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class TextHelpers
{
    internal static StringBuilder AppendSuffix(StringBuilder builder, string text, int start)
    {
        return builder.Append(text, start, text.Length - start);
    }

    internal static T FirstOrDefaultItem<T>(T[] items)
    {
        if (items == null)
        {
            throw new ArgumentNullException();
        }
        return (items.Length != 0) ? items[0] : default(T);
    }
}
