/*
 * Reads the next byte from cgbt(). Anything but '>' attaches a FlaggedPathItem source. A '>'
 * instead applies a NamedReference found in scope, then attaches a FormulaTokenizer with -1.
 */
using System;

internal sealed class LookupOperator : TokenReaderBase2
{
    internal override bool __nf7a7f57b2b56741517c4f4b0()
    {
        return false;
    }

    public override void __n5bbd3c55306829f2eb5e6b56()
    {
        if (cgbt().ReadNextByte() != '>')
        {
            cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
            return;
        }

        // A missing entry and one that is not a NamedReference both give null here and raise the
        // exception below.
        NamedReference reference = cgbt().FindInScopes(ResourceStrings2.GetString(-923439801)) as NamedReference;
        if (reference == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923431267));
        }

        reference.Accept(cgbt());
        cgbt().AttachSource(new FormulaTokenizer(cgbt(), -1));
    }
}
