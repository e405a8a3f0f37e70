/*
 * Adds trendline rule entries to an AttributeBuilder. Two fixed entries are always added. Unless
 * the writer was built to skip extension list elements, it reads one attribute from the node and
 * may add one more entry under a shared key, chosen by that attribute's value.
 */
using System;

internal sealed class TrendlineAttributeWriter : AttributeWriterBase
{
    private readonly bool skipExtensionListElems;

    internal TrendlineAttributeWriter(bool skipExtensionListElems)
    {
        this.skipExtensionListElems = skipExtensionListElems;
    }

    protected override void WriteAttributes(IEditableNameTree node, AttributeBuilder builder)
    {
        builder.crqa(new RuleEntry(jqq.cgza(1247615198), Value2.TextSymbol059));
        builder.crqa(new RuleEntry(jqq.cgza(1247614536), Value2.TextSymbol052));
        // With skipping on, only the two fixed entries are written and the node is never read.
        if (skipExtensionListElems)
        {
            return;
        }

        // The first chain compares the raw value case-sensitively, and the second compares its
        // lower-case form. A value that matches nothing adds no entry.
        string value = ((INameTree)node).agtp(jqq.cgza(1247136171), string.Empty);
        if (value == jqq.cgza(1247029289))
        {
            builder.crqa(new RuleEntry(jqq.cgza(1247614355), Value2.ezon));
        }
        else if (value == jqq.cgza(1247024265))
        {
            builder.crqa(new RuleEntry(jqq.cgza(1247614355), Value2.TextSymbol074));
        }
        else if (value == jqq.cgza(1247024553))
        {
            builder.crqa(new RuleEntry(jqq.cgza(1247614355), Value2.TextSymbol075));
        }
        else if (value == jqq.cgza(1247037702))
        {
            builder.crqa(new RuleEntry(jqq.cgza(1247614355), Value2.ezor));
        }
        else if (value == jqq.cgza(1247024497))
        {
            builder.crqa(new RuleEntry(jqq.cgza(1247614355), Value2.ezos));
        }

        string lowerValue = value.ToLowerInvariant();
        if (lowerValue == jqq.cgza(1247738811))
        {
            builder.crqa(new RuleEntry(jqq.cgza(1247614355), Value2.TextSymbol084));
        }
        else if (lowerValue == jqq.cgza(1247257198))
        {
            builder.crqa(new RuleEntry(jqq.cgza(1247614355), Value2.TextSymbol085));
        }
        else if (lowerValue == jqq.cgza(1247208862))
        {
            builder.crqa(new RuleEntry(jqq.cgza(1247614355), Value2.TextSymbol086));
        }
    }
}
