/*
 * Sets the data source's flag to whether its text equals the context's source text, and sets it to
 * false unless the context has both a subject and a pattern.
 */
using System;

internal sealed class StringEqualityRule : DrawingProcessor
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override GuardLevel CreateContext()
    {
        return GuardLevel.Strict;
    }

    internal override void Draw(DrawingExportContext a, DataSource b)
    {
        if (a.ProcessState(ContextFlag.HasSubject) && a.ProcessState(ContextFlag.HasPattern))
        {
            string i = b.GetText();
            string j = a.GetSourceText();
            // string.Equals is ordinal and case-sensitive, so "A" compared with "a" gives false.
            b.SetFlag(i.Equals(j));
            return;
        }

        b.SetFlag(false);
    }
}
