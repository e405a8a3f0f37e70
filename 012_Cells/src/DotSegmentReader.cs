/// <summary>
/// Splits a string at '.' and returns one segment per ReadSegment call, starting at index 0. For
/// example, "a..b" yields "a", "", "b", and then null once HasMore is false. A trailing dot yields
/// a final empty segment, and "" yields a single empty segment.
/// </summary>
internal sealed class DotSegmentReader
{
    private string str_ft;
    private int _next_turn_point;

    public DotSegmentReader(string para_String)
    {
        this.str_ft = para_String;
    }

    public bool HasMore()
    {
        return this._next_turn_point != -1;
    }

    public string ReadSegment()
    {
        if (this._next_turn_point == -1)
        {
            return null;
        }
        int val1 = this.str_ft.IndexOf('.', this._next_turn_point);
        if (val1 == -1)
        {
            // 如果没有找到.走这里
            var remain_str = this.str_ft.Substring(this._next_turn_point);
            this._next_turn_point = -1;
            return remain_str;
        }
        string remainingStr = this.str_ft.Substring(this._next_turn_point, val1 - this._next_turn_point);
        this._next_turn_point = val1 + 1;
        return remainingStr;
    }
}
