/*
 * ToString puts a pooled prefix before the bit string's integer value, formatted with a pooled
 * format string.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class NumberLabel : DerBitString
{
    public override string ToString()
    {
        int value = this.GetIntValue();
        return (StringPool.Lookup(-188232852) + value.ToString(StringPool.Lookup(-187706924)));
    }
}
