/*
 * Plain record for one positioned run of text: its position, width and height, line index, start
 * index and length, the text itself, and a list of MetricsRecord fragments. Apart from the
 * fragment list, every member is a simple field behind a get/set pair with no checks. So start
 * index, length and text are never checked against each other.
 */
using System.Collections.Generic;

internal sealed class EntityGroup
{
    private List<MetricsRecord> fragments;
    private long position;
    private int width;
    private int height;
    private int lineIndex;
    private int startIndex;
    private int length;
    private string text;

    public EntityGroup()
    {
        // Created once here and never replaced. GetFragments hands out this same list, so callers
        // add to it in place, and it is never null.
        fragments = new List<MetricsRecord>();
    }

    public long GetPosition()
    {
        return position;
    }

    public void SetPosition(long value)
    {
        position = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int GetLineIndex()
    {
        return lineIndex;
    }

    public void SetLineIndex(int value)
    {
        lineIndex = value;
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    public void SetStartIndex(int value)
    {
        startIndex = value;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public List<MetricsRecord> GetFragments()
    {
        return fragments;
    }
}
