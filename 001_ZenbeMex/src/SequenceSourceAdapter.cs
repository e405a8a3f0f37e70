/*
 * Adapts a list of TextSpan to TokenSourceBase. Count and GetText come straight from the list, and
 * token positions are offset by each span's GetEnd().
 */
using System;
using System.Collections.Generic;

internal sealed class SequenceSourceAdapter : TokenSourceBase
{
    private readonly List<TextSpan> spans;

    internal SequenceSourceAdapter(List<TextSpan> contextText)
    {
        spans = contextText;
    }

    protected override string GetText(int index)
    {
        return spans[index].GetLabel();
    }

    protected override LayoutBox CreateToken(int index, string siteContext, int start, int length, string blockInfo)
    {
        // Example: GetEnd() of 40 and start 3 give position 43; siteContext is not used.
        return new LayoutBox(spans[index].GetEnd() + start, -1, -1, length, blockInfo);
    }

    protected override LayoutBox CreateRangeToken(RecordEntry attribute, int i)
    {
        return new LayoutBox(0, -1, -1, attribute.Index, attribute.Text);
    }

    protected override int Count
    {
        get { return spans.Count; }
    }
} 
