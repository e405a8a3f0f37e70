/// <summary>
/// Splits text on '.' one segment per call: position marks where the next segment starts and
/// becomes -1 after the last one. "a..b" yields "a", "" and "b"; "a." yields "a" and then "". Text
/// with no dot yields itself once.
/// </summary>
internal sealed class DotSegmentReader
{
    private string text;
    private int position;
    public DotSegmentReader(string text)
    {
        this.text = text;
    }
    public bool HasMore()
    {
        return position != -1;
    }
    public string NextSegment()
    {
        if (position == -1)
        {
            return null;
        }
        int dotIndex = text.IndexOf('.', position);
        if (dotIndex == -1)
        {
            string last = text.Substring(position);
            position = -1;
            return last;
        }
        else
        {
            string segment = text.Substring(position, dotIndex - position);
            position = dotIndex + 1;
            return segment;
        }
    }
}
