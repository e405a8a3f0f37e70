/*
 * Bundles six values fixed at construction: an enabled flag, start and end indexes, a depth, a
 * label and an optional flag. Each getter returns its field unchanged; nothing ties the start
 * index to the end index or bounds the depth.
 */
using System;

internal sealed class ParseOptions
{
    private readonly Boolean isEnabled;
    private readonly Int32 startIndex;
    private readonly Int32 endIndex;
    private readonly Int32 depth;
    private readonly String label;
    private readonly Boolean isOptional;

    public ParseOptions(Boolean isEnabled, Int32 startIndex, Int32 endIndex, Int32 depth, String label, Boolean isOptional)
    {
        this.isEnabled = isEnabled;
        this.startIndex = startIndex;
        this.endIndex = endIndex;
        this.depth = depth;
        this.label = label;
        this.isOptional = isOptional;
    }

    public Boolean IsEnabled()
    {
        return isEnabled;
    }

    public Int32 StartIndex()
    {
        return startIndex;
    }

    public Int32 EndIndex()
    {
        return endIndex;
    }

    public Int32 Depth()
    {
        return depth;
    }

    public String Label()
    {
        return label;
    }

    public Boolean IsOptional()
    {
        return isOptional;
    }
}
